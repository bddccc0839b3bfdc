/*
 * Empty singleton component that adds no members to its Singleton base.
 */
using UnityEngine;

public class CharacterSpawnPosition : Singleton<CharacterSpawnPosition>
{
}
