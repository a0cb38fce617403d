/*
 * Empty internal class with no members, state or behavior.
 */
using UnityEngine;

internal class Dotween
{
}
