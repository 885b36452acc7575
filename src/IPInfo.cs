/*
 * Reads the country key of a JSON text into an IPInfo.
 */
using UnityEngine;

[System.Serializable]
public class IPInfo{

	public string country;
	public static IPInfo CreateFromJSON(string jsonString){
		return JsonUtility.FromJson<IPInfo>(jsonString);
	}
}
