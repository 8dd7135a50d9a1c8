/*
 * Texts of the fixed UI keys, read once from Language.json beside the game's assembly (a JSON
 * object of key to English text). A key the file does not hold, such as an item short code or a
 * server skill name, comes back as the key itself.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

public static class Language
{
    static Dictionary<string, string> texts;

    public static string GetKey(string key)
    {
        if (texts == null)
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(Language).Assembly.Location), "Language.json");
            texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
        }
        string text;
        if (key != null && texts.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }
}
