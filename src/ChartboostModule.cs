/*
 * An ad module with an empty body.
 */
using UnityEngine;

public class ChartboostModule : AbstractModule
{
}
