/*
 * Keeps one scene-persistent store of values keyed by string, in separate int, string, bool and
 * float dictionaries reached through the static me. The first instance to wake becomes me and
 * survives scene loads, and later copies destroy themselves. Getters return a default for unknown
 * keys instead of throwing, and setters add or overwrite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class OnePlayDataManager : MonoBehaviour
{
    /// <summary>
    /// Null until the first instance's Awake, which also creates the dictionaries, so calls made
    /// earlier fail.
    /// </summary>
    public static OnePlayDataManager me;
    private Dictionary<string, int> intList;
    private Dictionary<string, string> strList;
    private Dictionary<string, bool> boolList;
    private Dictionary<string, float> floatList;

    public AudioClip ExtraBgm;

    void Awake()
    {
        if (me == null)
        {
            me = this;

            intList = new Dictionary<string, int>();
            strList = new Dictionary<string, string>();
            boolList = new Dictionary<string, bool>();
            floatList = new Dictionary<string, float>();

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    /* =============================================== */

    public bool GetBoolList(string key)
    {
        // Unknown bool keys read as false, so an unset flag behaves like one set to false.
        bool _value = false;
        if (boolList.ContainsKey(key))
        {
            _value = boolList[key];
        }

        return _value;
    }

    public void SetBoolList(string key, bool value)
    {
        if (boolList.ContainsKey(key))
        {
            boolList[key] = value;
        }
        else
        {
            boolList.Add(key, value);
        }
    }

    /* =============================================== */

    public float GetFloatList(string key)
    {
        float _value = 0;
        if (floatList.ContainsKey(key))
        {
            _value = floatList[key];
        }

        return _value;
    }

    public void SetFloatList(string key, float value)
    {
        if (floatList.ContainsKey(key))
        {
            floatList[key] = value;
        }
        else
        {
            floatList.Add(key, value);
        }
    }

    /* =============================================== */

    public int GetintList(string key)
    {
        // Unknown int keys read as -1, unlike the 0 default for floats, so a stored 0 differs from
        // an absent key.
        int _value = -1;
        if (intList.ContainsKey(key))
        {
            _value = intList[key];
        }

        return _value;
    }

    public void SetIntList(string key, int value)
    {
        if (intList.ContainsKey(key))
        {
            intList[key] = value;
        }
        else
        {
            intList.Add(key, value);
        }
    }
}
