/*
 * Gives each request kind a fixed integer code, numbered 0 through 11 without gaps.
 */
namespace Factoty_PayUnionPay
{
	public enum Requesttype
	{
		CheckIn = 0,
		DeviceBinding = 1,
		DeviceUnBinding = 2,
		Account = 3,
		ReplayTickt = 4,
		Cancel = 5,
		QueryBalance = 6,
		Test = 7,
		Pay = 8,
		Refund = 9,
		TicktQuery = 10,
		Inform = 11
	}
}
