/*
 * Declares an empty class that is not a component and holds no members.
 */
using UnityEngine;

public class LevelingSystem
{
}
