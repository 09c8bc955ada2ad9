/// <summary>
/// An object that can live in a Pool.
/// </summary>
public interface Fish {
	
	/// <summary>
	/// Set by Pool when the item is created.
	/// </summary>
	Pool Manager { get; set; }
	
	/// <summary>
	/// False means the pool may hand this item out again.
	/// </summary>
	bool Alive { get; set; }
	
	void ForceKill();
}
