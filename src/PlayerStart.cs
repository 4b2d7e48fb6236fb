/*
 * Empty marker component; MultiInput places characters at these objects' positions.
 */
using UnityEngine;

public class PlayerStart : MonoBehaviour
{

}
