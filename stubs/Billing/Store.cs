// Stand-in for the app store's billing: every purchase answers unpaid. Only a test's own call may set TestPaid.
using System;

namespace Billing
{
	public static class Store
	{
		public static bool TestPaid;
		public static void Purchase(string productId, Action<bool> done) => done(TestPaid);
	}
}
