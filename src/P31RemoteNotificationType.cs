/*
 * Bit flags for remote notification types that can be combined; for example, Badge | Alert equals
 * 5.
 */
using System;

[Flags]
public enum P31RemoteNotificationType
{
	None = 0,
	Badge = 1,
	Sound = 2,
	Alert = 4
}
