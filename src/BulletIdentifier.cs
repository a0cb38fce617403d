/*
 * An empty marker component; only its presence on an object can be checked.
 */
using UnityEngine;

public class BulletIdentifier : MonoBehaviour
{

}
