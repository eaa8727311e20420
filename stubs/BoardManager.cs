// A plain stand-in for the BoardManager of Unity's 2D Roguelike tutorial, which GameManager only
// declares a field of.
using UnityEngine;

namespace Completed
{
    public class BoardManager : MonoBehaviour
    {
    }
}
