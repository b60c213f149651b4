/*
 * Using this item adds a life through GameController.
 */
using Assets.Scripts.Manager;
using UnityEngine;

public class Life : UsableItem {
    public override void Use() {
        GameController.Instance.AddLife();
    }
}
