/*
 * Finds its Entry0 portal in Awake, then in Start parses its Id from its name and registers with
 * GameLevelManager.
 */
using UnityEngine;

public class GameLevel : MonoBehaviour
{
    public int Id { get; private set; }
    public Portal Enter { get { return enter; } }

    private Portal enter;

    private void Awake()
    {
        enter = transform.FindChild("Entry0").GetComponent<Portal>();
    }

    private void Start()
    {
        // A name such as "Level3" gives Id 3; any other leftover text makes int.Parse throw.
        Id = int.Parse(name.Replace("Level", string.Empty));
        GameLevelManager.Instance.Add(this);
    }
}
