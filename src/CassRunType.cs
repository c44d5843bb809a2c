namespace Welririx.Resources
{
	/// <summary>
	/// Which set of lookup columns a batch validation reads and writes.
	/// </summary>
	public enum CassRunType
	{
		ValidateUSCollection,
		ValidateUSService
	}
}
