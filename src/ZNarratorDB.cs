/*
 * Registers narrators in fixed arrays of 50 in call order; a lookup by name returns the first
 * match or null, and a lookup by id indexes the array directly, so the id must be below num.
 */
using UnityEngine;

// narrators (tvmlnarrator)
public class ZNarratorDB : MonoBehaviour
{
	private string[] nname = new string[50];
	private ZNarrator[] narrator = new ZNarrator[50];

	public int num;

	public void AddNarrator(GameObject gobj)
	{
		nname[num] = gobj.name;
		narrator[num] = gobj.GetComponent<ZNarrator>();
		num++;
	}

	public ZNarrator GetNarratorByName(string namein)
	{
		for (int i = 0; i < num; i++) {
			if (nname[i] == namein) {
				return narrator[i];
			}
		}
		return null;
	}

	public ZNarrator getNarratorById(int id)
	{
		return narrator[id];
	}
}
