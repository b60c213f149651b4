using Assets.Scripts.Manager;
using System;
using UnityEngine;

public class MapDietSelector : MonoBehaviour
{
    public MapDiet[] mapDiets;
    private void Start()
    {
        Diet diet = OptionsManager.Diet;
        // Classic mode allows only the onigiri or hamburger map; any other diet falls back to
        // hamburger.
        if (Singleton<ModeSwapManager>.Instance.classicMode && diet != Diet.Onigiri)
        {
            diet = Diet.Hamburger;
        }
        // Every variant whose diet differs is deactivated, so exactly the matching ones stay
        // active.
        foreach (var mapDiet in mapDiets)
        {
            mapDiet.gameObject.SetActive(mapDiet.diet == diet);
        }
    }

    [Serializable]
    public struct MapDiet
    {
        public Diet diet;
        public GameObject gameObject;
    }
}
