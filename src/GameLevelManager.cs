/*
 * Keeps one scene-wide list of GameLevel objects; the first manager to wake becomes Instance, and
 * the static Levels property returns that manager's list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLevelManager : MonoBehaviour {
    public static GameLevelManager Instance { get; private set; }

    private List<GameLevel> levels = new List<GameLevel>();
    public static List<GameLevel> Levels{
        get{
            // This throws if read before any manager's Awake has set Instance.
            return Instance.levels;
        }
    }

    public void Add(GameLevel level){
        levels.Add(level);
    }

    void Awake() {
        if(Instance != null){
            Debug.LogError("Cannot have more than one level manager in the scene!!");
            return;
        }

        Instance = this;
    }
}
