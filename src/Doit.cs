using UnityEngine;

// one TVML line as the engine runs it
public class Doit {
	public string eventname;
	public string commandname;
	public Parameter[] parameter;
	public bool wait;
}
