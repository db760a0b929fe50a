// Plays the Unity engine's part for one AnimatedUVs, and the game's part in posting notifications.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

// Invariant culture makes the F4 output use a dot as the decimal separator, whatever the machine's
// settings.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var uvs = new AnimatedUVs();
uvs.renderer = new Renderer { materials = new Material[] { new Material(), new Material() } };
uvs.materialIndex = 1;
// Every Update call counts as one frame of 1/60 second.
Time.deltaTime = 1.0f / 60.0f;
call("Start");
string line;
while((line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	// A first word counts as known only if it is exactly the name of a NotificationType member.
	bool known = words.Length > 0 && Enum.IsDefined(typeof(NotificationType), words[0]);
	// A lone unsigned number runs that many frames; 0 runs none but still prints the state.
	if(words.Length == 1 && uint.TryParse(words[0], out uint frames))
	{
		for(uint i = 0; i < frames; i++)
		{
			call("Update");
		}
	}
	else if(words.Length == 1 && (words[0] == "hide" || words[0] == "show"))
	{
		uvs.renderer.enabled = words[0] == "show";
	}
	else if(known && words.Length == 1)
	{
		NotificationCenter.defaultCenter.postNotification(new Notification(Enum.Parse<NotificationType>(words[0])));
	}
	else if(known && words.Length == 2 && bool.TryParse(words[1], out bool value))
	{
		// The second word goes through bool.TryParse, so True and false both work; any other word
		// falls to the last branch.
		NotificationCenter.defaultCenter.postNotification(new BoolNotification(Enum.Parse<NotificationType>(words[0]), value));
	}
	else
	{
		Console.WriteLine("not understood: " + line);
		// Skips the status line, so only understood input prints speed and offset.
		continue;
	}
	Vector2 offset = uvs.renderer.materials[uvs.materialIndex].GetTextureOffset(uvs.textureName);
	Console.WriteLine($"speed {uvs.InitialSpeed:F4} offset {offset.x:F4} {offset.y:F4}");
}
call("OnDestroy");

void call(string name)
{
	// The named method must be a non-public instance method of AnimatedUVs, or GetMethod finds
	// nothing.
	typeof(AnimatedUVs).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(uvs, null);
}
