/*
 * Level asset, created from the asset menu. It holds the map, the allowed tower and enemy types,
 * build limits, enemy count and number of rounds.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Game Level/new Level")]
public class LevelConfig : ScriptableObject
{
    public string title;
    public int id;
    public string description;
    public int grade = 0;
    public GameObject map;
    public List<TowerData> towers = new List<TowerData>();
    public List<TowerData> enemys = new List<TowerData>();

    public int towerCountDefault = 1;
    public int towerCountMax = 1;
    public int enemyCount = 1;
    public int roundCount = 10;
}
