/*
 * Asset holding four UI prefab references, created from the Route entry of the asset menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName="Route")]
public class Route : ScriptableObject
{
    public GameObject CoreInfoPage;
    public GameObject CorePage;
    public GameObject ActionBox;
    public GameObject UpBox;
}
