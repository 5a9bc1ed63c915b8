/*
 * Keeps one shared player record (inventory of tanks, coins, stats and keyed properties) and saves
 * it to a file in persistentDataPath with BinaryFormatter, or to and from byte arrays. The Intance
 * getter loads lazily on first use and builds a fresh record with starting gold and one tank when
 * loading fails or the version is below 1. Every load path goes through PlayerDataBinder, which
 * limits which types the stream may name, and then through _load, which repairs the selected tank
 * and caps tank levels. Property setters and GetProperty with a default write the whole shared
 * record straight away.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[Serializable]
public class BTPlayerData
{
    public List<BTInventoryData> inventory =new List<BTInventoryData>();

    public string currentSelectedTank;
    /// <summary>
    /// Not written to disk, so Intance refills it from _coin after each load.
    /// </summary>
    [NonSerialized]
    public int _lastcoin;
    public int _coin;
    public int TotalRound;
    public int TotalKill;
    public int BestKill;
    public string useruid;
	public int PlayerFlag = 0; // 유저 국기번호

    public string muid;
	public string PlayerNickName = string.Empty;


    public List<BTProperty> property = new List<BTProperty>();

    /// <summary>
    /// Next inventory uid; it is saved with the record, so uids keep rising across sessions.
    /// </summary>
    public ulong lastcount = 1;

    /// <summary>
    /// Records with ver below 1 are thrown away by Intance and replaced with fresh data.
    /// </summary>
    public int ver = 2;

    /// <summary>
    /// Only the first tankData entry is added because of the break, and inventory[0] needs at least
    /// one such entry.
    /// </summary>
    public BTPlayerData()
    {
        foreach (var t in BTMainUI.Instance.gamedata.data.tankData)
        {
            InventoryAdd(new BTInventoryData() { tankID = t.id, tankLevel = 1 });
            break;
        }
        currentSelectedTank = inventory[0].uid;
        PlayerFlag = 0;
        // Setting through Coin rather than _coin fires onCoinChange if a listener is already
        // subscribed.
        Coin = BTMainUI.Instance.gamedata.data.gameSetting.GetData("START_GOLD");
    }

    static BTPlayerData _intance = null;
    public static event System.Action<int, int> onCoinChange;
    public static BTPlayerData Intance
    {
        get
        {
            if (_intance == null)
            {
                Load();
                // A failed Load leaves _intance null, so both a missing or unreadable file and an
                // outdated version lead to fresh default data.
                if (_intance == null || _intance.ver < 1)
                {
                    _intance = new BTPlayerData();
                }
                _intance._lastcoin = _intance._coin;
				// Data saved before property existed comes back with a null list, which
				// GetProperty and SetProperty need to be non-null.
				if (_intance.property == null)
				{
					_intance.property = new List<BTProperty>();
				}
            }
            return _intance;
        }
    }
    public int Coin
    {
        get
        {
            return _coin;
        }
        set 
        {
			// The event gets (new, old) and fires only on a real change, while _lastcoin is
			// updated on every set.
			if (_coin != value && onCoinChange != null)
			{
				onCoinChange(value, _coin);
			}
            _lastcoin = _coin;
            _coin = value;
        }
    }

    public static void Load()
    {
        try
        {
            BinaryFormatter binFmt = new BinaryFormatter();
            binFmt.Binder = new PlayerDataBinder();
            // OpenOrCreate creates an empty file on first run, Deserialize then throws, and the
            // catch leaves _intance null for Intance to replace.
            using (FileStream rdr = new FileStream(Application.persistentDataPath + "/userdata"
                , FileMode.OpenOrCreate))
            {
                _load(binFmt, rdr);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            _intance = null;
        }
    }
    public static void Load(byte[] data)
    {
        try
        {
            BinaryFormatter binFmt = new BinaryFormatter();
            binFmt.Binder = new PlayerDataBinder();
            using (MemoryStream rdr = new MemoryStream(data))
            {
                _load(binFmt, rdr);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            _intance = null;
        }
    }

    /// <summary>
    /// Called only from inside the Load methods' try blocks, so any exception here, including an
    /// empty inventory, ends as a null _intance.
    /// </summary>
    static void _load(BinaryFormatter binFmt , System.IO.Stream rdr)
    {
        _intance = (BTPlayerData)binFmt.Deserialize(rdr);
        rdr.Close();
        // If the saved selection no longer matches any inventory uid, the first tank becomes
        // selected.
        var tank = _intance.GetByTankUID(_intance.currentSelectedTank);
        if (tank == null)
        {
            _intance.currentSelectedTank = _intance.inventory[0].uid;
        }
        foreach (var item in _intance.inventory)
        {
            // Levels above 15 are clamped, so 18 becomes 15.
            if (item.tankLevel > 15)
            {
                item.tankLevel = 15;
            }
        }
    }

    /// <summary>
    /// Tests whether the bytes deserialize to a BTPlayerData through the same binder, without
    /// replacing the shared instance.
    /// </summary>
    public static bool CheckData(byte[] data)
    {
        BTPlayerData _chk = null;
        try
        {
            BinaryFormatter binFmt = new BinaryFormatter();
            binFmt.Binder = new PlayerDataBinder();
            using (MemoryStream rdr = new MemoryStream(data))
            {
                _chk = (BTPlayerData)binFmt.Deserialize(rdr);
                rdr.Close();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            _chk = null;
        }

        return _chk != null;
    }

    /// <summary>
    /// Returns the existing entry untouched when the key is present; otherwise it adds one with v
    /// and saves at once.
    /// </summary>
    public BTProperty GetProperty(string key, int v)
    {
        BTProperty p = property.Find(x => x.key == key);
        if (p == null)
        {
            p = new BTProperty() { key = key , intValue = v};
            property.Add(p);
            Save();
        }

        return p;
    }
    /// <summary>
    /// Returns null when the key is absent; the setters rely on this to choose between adding and
    /// updating.
    /// </summary>
    public BTProperty GetProperty(string key)
    {
        BTProperty p = property.Find(x => x.key == key);

        return p;
    }
    /// <summary>
    /// The string and float versions follow the same add-or-update path; each call ends in Save,
    /// which writes the shared instance.
    /// </summary>
    public BTProperty SetProperty(string key, int v)
    {
        BTProperty p = GetProperty(key);
        if (p == null)
        {
            p = new BTProperty() { key = key, intValue = v };
            property.Add(p);
        }
        else
        {
            p.intValue = v;
        }
        Save();
        return p;
    }

    public BTProperty SetProperty(string key, string v)
    {
        BTProperty p = GetProperty(key);
        if (p == null)
        {
            p = new BTProperty() { key = key, stringValue = v };
            property.Add(p);
        }
        else
        {
            p.stringValue = v;
        }
        Save();
        return p;
    }
    public BTProperty SetProperty(string key, float v)
    {
        BTProperty p = GetProperty(key);
        if (p == null)
        {
            p = new BTProperty() { key = key, floatValue = v };
            property.Add(p);
        }
        else
        {
            p.floatValue = v;
        }
        Save();
        return p;
    }

    public static void Save()
    {
        try
        {
            BinaryFormatter binFmt = new BinaryFormatter();
            using (FileStream wr = new FileStream(Application.persistentDataPath + "/userdata"
                , FileMode.Create))
            {
                binFmt.Serialize(wr, _intance);
                wr.Close();
            }
        }
        catch (System.Exception e) { Debug.Log(e); }
    }

    /// <summary>
    /// Returns null if serialization fails, since the exception is only logged.
    /// </summary>
    public static byte[] SaveToMemory()
    {
        byte[] data = null;
        try
        {
            BinaryFormatter binFmt = new BinaryFormatter();
            using (MemoryStream wr = new MemoryStream())
            {
                binFmt.Serialize(wr, _intance);
                wr.Close();
                data = wr.ToArray();
            }
        }
        catch (System.Exception e) { Debug.Log(e); }
        return data;
    }


    internal void Init()
    {
    }

	public void CoinUpdate()
	{
		// Replays the last change to listeners as (current, previous) without altering either
		// value.
		if (onCoinChange != null) 
		{
			onCoinChange(_coin, _lastcoin);
		}
	}

    /// <summary>
    /// Overwrites any uid on the item: with lastcount at 1, the first tank gets "1" and lastcount
    /// becomes 2.
    /// </summary>
    public void InventoryAdd(BTInventoryData item)
    {
        item.uid = lastcount.ToString();
        lastcount++;
        inventory.Add(item);

    }

    public void InventoryRemove(BTInventoryData item)
    {
        var uid = item.uid;
        inventory.Remove(item);
        // A removed tank that was selected hands the selection to the first remaining one, so at
        // least one tank must remain.
        if (Intance.currentSelectedTank == uid)
        {
            Intance.currentSelectedTank = Intance.inventory[0].uid;
        }
    }
    /// <summary>
    /// Linear search that returns the first tank with that tankID, or null.
    /// </summary>
    public BTInventoryData GetByTankID(string tankID) 
    {
        int c = inventory.Count;
        for (int i = 0; i < c; i++)
        {
            if (inventory[i].tankID == tankID)
            {
                return inventory[i];
            }
        }
        return null;
    }

    public BTInventoryData GetByTankUID(string tankUID)
    {
        int c = inventory.Count;
        for (int i = 0; i < c; i++)
        {
            if (inventory[i].uid == tankUID)
            {
                return inventory[i];
            }
        }
        return null;
    }

    sealed class PlayerDataBinder : SerializationBinder
    {
        /// <summary>
        /// Any type name that cannot be resolved or fails IsAllowed throws SerializationException,
        /// which the Load methods and CheckData catch.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Type not allowed in player data: " + typeName);
            }
            return type;
        }

        static bool IsAllowed(Type type)
        {
            // Arrays are judged by element type, so int[] passes and object[] fails.
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid))
                return true;
            // Any type from this code's own assembly is accepted.
            if (type.Assembly == typeof(BTPlayerData).Assembly)
                return true;
            // Generic types from System.Collections.Generic pass only when every type argument
            // passes: List<int> is allowed, while Dictionary<string, object> is refused because
            // object fits no rule.
            if (type.IsGenericType && type.Namespace == "System.Collections.Generic")
            {
                foreach (var arg in type.GetGenericArguments())
                {
                    if (!IsAllowed(arg))
                        return false;
                }
                return true;
            }
            return false;
        }
    }
}
