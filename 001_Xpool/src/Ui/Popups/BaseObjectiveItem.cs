/*
 * Common base type for the objective items that the level intro popup lists and destroys.
 */
using UnityEngine;

namespace XPool.UI.Popups
{
public class BaseObjectiveItem : MonoBehaviour
{
}
}
