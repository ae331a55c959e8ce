/*
 * Deactivates the GameObject carrying this component when DisableBingoBall runs.
 */
using UnityEngine;

namespace BrilliantBingo.Code.Scripts
{
public class BingoBallDisabler : MonoBehaviour
{
    public void DisableBingoBall()
    {
		gameObject.SetActive(false);
    }
}

}
