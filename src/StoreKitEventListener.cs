/*
 * An empty component with no fields or behavior.
 */
using UnityEngine;

public class StoreKitEventListener : MonoBehaviour
{
}
