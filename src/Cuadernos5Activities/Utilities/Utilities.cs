/*
 * Reads the "Messages" list once, on the first call, and keeps it in messages; each entry is a
 * dictionary with a "key" and one text per language code.
 */
using UnityEngine;
using System.Collections.Generic;

public class Utilities
{
	private const string kLocalizedMessagesFile = "LocalizedMessages.plist";

	private static List<object> messages;

	// Mensajes de la aplicacion (antes de descargar ningun libro): StreamingAssets/LocalizedMessages.plist
	public static string getLocalizedMessage(string keyBuscada)
	{
		if (messages == null)
		{
			PList lector = new PList(Application.streamingAssetsPath + "/" + kLocalizedMessagesFile);
			messages = (List<object>) lector ["Messages"];
		}
		for (int i=0; i<messages.Count; i++)
		{
			Dictionary<object, object> message = (Dictionary<object, object>) messages[i];
			if (message.ContainsKey("key") && ((string)message["key"]).Equals(keyBuscada))
			{
				// Only the first entry with the key counts: no active language, or no text for it,
				// gives an empty string.
				if (GameState.Instance.ActiveUserLanguaje != null && message.ContainsKey(GameState.Instance.ActiveUserLanguaje))
					return (string)message[GameState.Instance.ActiveUserLanguaje];
				return "";
			}
		}
		return "";
	}
}
