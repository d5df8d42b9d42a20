/*
 * Extension methods that invoke an event delegate of zero to three parameters only when it is
 * non-null, so callers can raise events without their own null check.
 */
namespace EventExtensions
{
	public static class EventExtensions
	{
		public static void Fire(this EventDelegate eventDelegate)
		{
			if(eventDelegate != null)
				eventDelegate();
		}

		public static void Fire<T>(this EventDelegate<T> eventDelegate, T param)
		{
			if(eventDelegate != null)
				eventDelegate(param);
		}

		public static void Fire<T, U>(this EventDelegate<T, U> eventDelegate, T param1, U param2)
		{
			if(eventDelegate != null)
				eventDelegate(param1, param2);
		}

		public static void Fire<T, U, W>(this EventDelegate<T, U, W> eventDelegate, T param1, U param2, W param3)
		{
			if(eventDelegate != null)
				eventDelegate(param1, param2, param3);
		}
	}
}
