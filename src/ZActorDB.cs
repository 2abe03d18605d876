using UnityEngine;

/// <summary>
/// Z actor D.
/// 各キャラクターデータをここで管理するる
/// </summary>
public class ZActorDB : MonoBehaviour {
	
	/// <summary>
	/// The cname.
	/// </summary>
	private string[] 	cname;						// キャラクター名
	
	/// <summary>
	/// The actor.
	/// </summary>
	private ZActor[] 	actor;						// Applied script to each character
	
	/// <summary>
	/// The gameobject.
	/// </summary>
	private GameObject[]	gameobject;				// about gameobject

	/// <summary>
	/// The num.
	/// </summary>
	public int 	num;							// 登録キャラクター数
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		num    	= 0;
	
		// Capacity is fixed at 50; a 51st AddActor call indexes past the arrays and throws.
		cname		= new string[50];
		actor		= new ZActor[50];
		gameobject= new GameObject[50];
	}
	
	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void reset(){
		// Only the count is cleared. The old entries stay in the arrays, but the lookups scan only
		// indices below num, so they are no longer found.
		num    	= 0;
	}
	
	/// <summary>
	/// Gets the actor by name.  キャラクターデータを取得する
	/// </summary>
	/// <returns>The actor by name.</returns>
	/// <param name="namein">Namein.名前</param>
	public ZActor GetActorByName(string namein) {
		for(int i=0; i<num; i++) {
			// With duplicate names, the entry added first wins. An unknown name returns null.
			if(cname[i]==namein){
				return actor[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Gets the gameobject by name.キャラクターオブジェクトを取得する
	/// </summary>
	/// <returns>The gameobject by name.</returns>
	/// <param name="namein">Namein.名前</param>
	public GameObject GetGameobjectByName(string namein) {
		for(int i=0; i<num; i++) {
			if(cname[i]==namein){
				return gameobject[i];
			}
		}
		return null;
	
	}
	
	/// <summary>
	/// Gets the actor by identifier.IDからデータを取得する
	/// </summary>
	/// <returns>The actor by identifier.</returns>
	/// <param name="id">Identifier.</param>
	public ZActor getActorById(int id){
		// Valid ids run from 0 to num-1, in the order AddActor was called.
		return actor[id];
	}
	
	/// <summary>
	/// Gets the number of actor.
	/// </summary>
	/// <returns>The number of actor.</returns>
	public int GetNumberOfActor() {
		return num;
	}
	
	/// <summary>
	/// Adds the actor.キャラクターを追加する
	/// </summary>
	/// <param name="gobj">Gobj.</param>
	public void AddActor(GameObject gobj){
		cname[num]=gobj.name;
		gameobject[num]=gobj;
		// Stores null if the object has no ZActor, so a name lookup then returns null just as for
		// a missing name.
		actor[num]=gameobject[num].GetComponent<ZActor>();
		num++;
	}
	
}
