/*
 * Holds the free-crystal text and button and exposes itself through Instance once Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPhys : MonoBehaviour
{
    public static ShopPhys Instance { get; private set; }
    public Text FreeCrystalT;
    public Button FreeCrystalBtn;
    // Use this for initialization
    void Start()
    {
        Instance = this;

    }
}
