/*
 * Preallocates PrefabsPoolSize copies of Prefab under ParentTransform at StartPosition and hands
 * them out again instead of creating new objects. Each copy's Fish component gets this pool as its
 * Manager. Whether a copy is in use is tracked only by its Alive flag. Awake raises Initialized,
 * and Ready follows after one fixed-update wait.
 */
using UnityEngine;
using System.Collections;

public class Pool : MonoBehaviour {
	
	public delegate void HandlePoolEvent(Pool p, PoolEvent e);
	
	public event HandlePoolEvent OnPoolEvent;
	
	public Transform ParentTransform;
	public GameObject Prefab;
	public int PrefabsPoolSize;
	public bool AliveOnStart = false;

	public Vector3 StartPosition; 
	
	private Fish[] _pool;
	
	public Fish this[int index] {
		get { return _pool[index]; }
	}
	
	public int Size { 
		get { return _pool.Length; } 
	}
	
	private int total_size;
	
	void Awake() {
		if(ParentTransform == null) { ParentTransform = transform; }
		
		// A size of zero gives an empty pool, so getNextFish then logs an error and returns null.
		_pool = new Fish[PrefabsPoolSize];
		
		for(int c = 0; c < PrefabsPoolSize; c ++) {
			GameObject ob = Instantiate(Prefab) as GameObject;
			ob.name = Prefab.name + " " + c;			
			ob.transform.parent = ParentTransform;
			ob.transform.position = StartPosition;
			_pool[c] = ob.GetComponent(typeof(Fish)) as Fish;
			if(_pool[c] == null) {
				Debug.LogError("GameObject " + Prefab.name + " doeas not have component Fish, so it cant live in a pool!");
				// The loop stops at the first copy without a Fish component, and any later slots
				// stay null.
				break;
			}
			_pool[c].Manager = this;
		}
		
		// Only handlers already subscribed when this Awake runs receive Initialized.
		if(OnPoolEvent != null) {
			OnPoolEvent(this, PoolEvent.Initialized);
		}
	}

	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForFixedUpdate();
		if(OnPoolEvent != null) {
			OnPoolEvent(this, PoolEvent.Ready);
		}
	}
	
	// Get next available fish in this pool
	public Fish getNextFish() {
		
		// This is a linear scan, so the lowest free index is always reused first, and the fish is
		// marked Alive before it is returned.
		for(int c = 0; c < PrefabsPoolSize; c ++) {
			if(!_pool[c].Alive) {
				_pool[c].Alive = true;
				return _pool[c];
			}
		}
		
		Debug.LogError("Pool is not big enough, no available fish found");
		return null;		
	}
	
	/// <summary>
	/// This method does not set Alive, so two calls in a row return the same index until the caller
	/// claims that slot.
	/// </summary>
	public int getNextFishIndex() {
		
		for(int c = 0; c < PrefabsPoolSize; c ++) {
			if(!_pool[c].Alive) { 
				return c; 
			}
		}
		
		Debug.LogError("Pool is not big enough, no available fish found");
		return -1;		
	}
	
	public void FreePool() {
		foreach(Fish f in _pool) {
			f.Alive = false;
		}
	}
	
	public void FreePool(int index) {
		_pool[index].Alive = false;
	}
	
	/// <summary>
	/// This calls each fish's ForceKill instead of only clearing its Alive flag.
	/// </summary>
	public void ForceFreePool() {
		foreach(Fish f in _pool) {
			f.ForceKill();
		}
	}
	
	
	public void ForceFreePool(int index) {
		_pool[index].ForceKill();
	}
	
}
