/*
 * Holds the character cost and the character list as a ScriptableObject, and moves their saved
 * parts to and from the "CharData" store through DataHandle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class CharacterData : ScriptableObject
{
	public int Cost = 50;
    public List<Character> list = new List<Character>();
    private void OnEnable()
    {
       
    }

    public void LoadData(CharacterData _Data)
    {
        CharacterData _source = Singleton<DataHandle>.Instance.LoadData<CharacterData>("CharData");

        // Copies by index, so the loaded list needs at least as many entries as _Data.list or
        // indexing throws. Only name and isUnlock are copied back.
        for (int i = 0; i < _Data.list.Count; i++)
        {
            _Data.list[i].name = _source.list[i].name;
            _Data.list[i].isUnlock = _source.list[i].isUnlock;
        }
    }

    public void SaveData(CharacterData data)
    {
        Singleton<DataHandle>.Instance.SaveData<CharacterData>("CharData.xml", data);
    }
}

[Serializable]
public class Character
{
    /// <summary>
    /// XmlIgnore fields stay out of the saved XML, so isUnlock, isSpecial and name are the stored
    /// data.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public GameObject graphic;
	[System.Xml.Serialization.XmlIgnore]
    public GameObject prefab;
    public bool isUnlock = false;
	public bool isSpecial = false;
    public string name = "charname";
    [System.Xml.Serialization.XmlIgnore]
    public float price = 0.99f;
    [System.Xml.Serialization.XmlIgnore]
    public string IdPurchase = string.Empty;

}
