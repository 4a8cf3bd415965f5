/*
 * Stores one integer high score as invariant-culture text in a file under the persistent data
 * folder.
 */
using System.Globalization;
using System.IO;

using UnityEngine;

public class SaveLoad
{
    public static void Save(int data)
    {
        // CreateText overwrites any earlier file, so only the latest saved value is kept.
        StreamWriter file = File.CreateText(Application.persistentDataPath + "/highscore.gd"); // you can call it anything you want

        file.Write(data.ToString(CultureInfo.InvariantCulture));
        file.Close();
    }

    public static int Load()
    {
        if (File.Exists(Application.persistentDataPath + "/highscore.gd"))
        {
            StreamReader file = File.OpenText(Application.persistentDataPath + "/highscore.gd");
            string text = file.ReadToEnd();
            file.Close();
            int data;
            // A missing file or unparsable content both fall through to 0, so a first run starts
            // with no high score.
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out data))
            {
                return data;
            }
        }
        return 0;
    }
}
