/*
 * Publishes the number meshes assigned in the inspector through a static Instance set in Awake.
 */
using UnityEngine;

public class GameFont : MonoBehaviour
{
    public static GameFont Instance { get; private set; }

    public Mesh[] numbers;

    public void Awake()
    {
        Instance = this;
    }
}
