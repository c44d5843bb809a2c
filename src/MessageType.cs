/*
 * Enumerates two message kinds; ServiceAddress has underlying value 0, ContactAddress 1.
 */
namespace Welririx.Resources
{
	public enum MessageType
	{
		ServiceAddress,
		ContactAddress
	}
}
