/*
 * Saves the LoginDataManager singleton as JSON in GameLocalizeData.fun under
 * Application.persistentDataPath and reads it back as a new LoginDataManager. LoadPlayer returns
 * null when the file is absent or is not valid JSON. Only JsonException is caught, so other read
 * errors reach the caller.
 */
using Newtonsoft.Json;
using System.IO;
using UnityEngine;


namespace Casual
{
    public static class LocalizeData
    {
        public static void SavePlayer()
        {
            LoginDataManager date = LoginDataManager.GetInstance();

            // WriteAllText replaces the whole file each time.
            File.WriteAllText(Application.persistentDataPath + "/GameLocalizeData.fun", JsonConvert.SerializeObject(date));
        }

        public static LoginDataManager LoadPlayer()
        {
            string path = Application.persistentDataPath + "/GameLocalizeData.fun";
            if (File.Exists(path))
            {
                try
                {
                    LoginDataManager date = JsonConvert.DeserializeObject<LoginDataManager>(File.ReadAllText(path));

                    return date;
                }
                catch (JsonException)
                {
                    Debug.Log("Save file could not be read in  " + path);
                    return null;
                }
            }
            else
            {
                Debug.Log("Save file not found in  " + path);
                return null;
            }
        }
    }
}
