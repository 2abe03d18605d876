using UnityEngine;
using System.Collections.Generic;

// sounds by name, each on its own object
public class ZSoundDB : MonoBehaviour
{
	private List<ZSound> sound = new List<ZSound>();

	public int num {
		get { return sound.Count; }
	}

	public ZSound AddSound(string name, string file)
	{
		ZSound s = new GameObject(name).AddComponent<ZSound>();
		s.Load(file);
		sound.Add(s);
		return s;
	}

	public ZSound GetSoundByName(string name)
	{
		return sound.Find(s => s.name == name);
	}

	public ZSound getSoundById(int id)
	{
		return sound[id];
	}

	public void reset()
	{
		foreach (ZSound s in sound) {
			Destroy(s.gameObject);
		}
		sound.Clear();
	}
}
