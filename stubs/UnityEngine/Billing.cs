// Stand-in for the platform billing service (in-app purchases): it answers unpaid to every
// purchase and restores nothing.
using System;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace UnityEngine.Purchasing
{
	public static class Billing
	{
		// Only a test sets this, to have purchases answer paid.
		internal static bool answerPaid;

		public static void Purchase(string productId, Action<bool> paid)
		{
			paid(answerPaid);
		}

		public static void RestorePurchases(Action<string[]> restored)
		{
			restored(new string[0]);
		}
	}
}
