using UnityEngine;

/// <summary>
/// Generic singletone parentclass!
/// Create a singletone instance of any monobehaviour!!
/// It also works for instances that are never placed in the scene,
/// just referencing the singletone class will create the instance!
/// </summary>
public class WPN_Singletone<T> : MonoBehaviour where T : MonoBehaviour
{
	
	//the singletone reference
	private static T _instance;

	
	//singletone instance
	public static T instance{
		get{
			
			//check if we have a reference yet.
			if (_instance == null) {
				
				//check for null also when running in editor!
				//Otherwise can be odd results when entering play mode while the
				//scene is still in memory with these scripts attached
				//in that case the _instance would not be null after closing the game.
				//Due to this!!! open the scene again!!
				_instance = FindObjectOfType (typeof(T)) as T;
    
				//if it still doesnt exist, add it.
				if (_instance == null) {
					// Nothing was found in the loaded scenes, so a new GameObject named after the
					// type is made; nothing here marks it to survive a scene load.
					GameObject go = new GameObject (typeof(T).Name);
					_instance = go.AddComponent<T> ();
				}
			}
			return _instance; 
		}
	}
	
	//Do we have an instance
	public static bool HasInstance{
		get{
			// Unlike instance, this never searches or creates, so it stays false until instance
			// has been read once.
			if (_instance == null) {
				return false;
			} else {
				return true;
			}
		}
	}
}
