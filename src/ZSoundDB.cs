/*
 * Keeps named sounds in fixed arrays of 50, each a ZSound on a new object named after the sound
 * and loaded from its file when added. A lookup returns the first name match or null, or indexes
 * directly, and reset destroys every sound object and empties the list.
 */
using UnityEngine;

// sounds by name, each on its own object
public class ZSoundDB : MonoBehaviour
{
	private string[] sname = new string[50];
	private ZSound[] sound = new ZSound[50];

	public int num;

	public ZSound AddSound(string name, string file)
	{
		sname[num] = name;
		sound[num] = new GameObject(name).AddComponent<ZSound>();
		sound[num].Load(file);
		num++;
		return sound[num - 1];
	}

	public ZSound GetSoundByName(string namein)
	{
		for (int i = 0; i < num; i++) {
			if (sname[i] == namein) {
				return sound[i];
			}
		}
		return null;
	}

	public ZSound getSoundById(int id)
	{
		return sound[id];
	}

	public void reset()
	{
		for (int i = 0; i < num; i++) {
			Destroy(sound[i].gameObject);
		}
		num = 0;
	}
}
