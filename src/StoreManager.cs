/*
 * Declares an empty StoreManager singleton with no members of its own.
 */
using UnityEngine;

public class StoreManager : Singleton < StoreManager >
{
}
