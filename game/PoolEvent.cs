/// <summary>
/// Pool lifecycle states: initialized, ready, filled, freed, and freed by force.
/// </summary>
public enum PoolEvent{
	Initialized,
	Ready,
	PoolFilled,
	PoolFreed,
	PoolForceFreed
}
