/*
 * Returns an enum's next value by adding one to its integer and wrapping modulo the member count.
 * For three members, 2 becomes 0.
 */
using System;
public static class IncrementEnum {

	public static T Increment<T>(T en) where T : struct, IConvertible
	{
		int num = (Enum.GetValues(typeof(T))).Length;
		int next = (Convert.ToInt32(en) + 1) % num;
		
		return (T)(object)next;
	}
}
