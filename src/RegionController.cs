/*
 * Shows one map prefab at a time under RootMap, picked by the shared static index
 * StaticDatagame.CurrentIndexMapToTravle. OnEnable works out the highest index the user may reach
 * and sets the arrow buttons. NextMap and BackMap change the shared index first, then rebuild the
 * shown map and refresh the buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;
using Minevik;

public class RegionController : MonoBehaviour
{
    public LanguageTextMeshProUGUIManager NameOfMap;

    public BaseButton Exit;
    
    [BoxGroup("")]
    [SerializeField]
    private Transform rootMap;
        public Transform RootMap
        {
            get { return rootMap; }
            set { rootMap = value; }
        }
    
    private GameObject currentMapObject;
        public GameObject CurrentMapObject
        {
            get { return currentMapObject; }
            set { currentMapObject = value; }
        }
    
    public List<GameObject> ListMaps = new List<GameObject>();
    
    
    private int maxMapTravle;
    
    public BaseButton Next;
    
    public BaseButton Back;
    
    private void OnEnable()
    {
        // Integer division groups maps ten per page: current map 25 gives 24/10 = 2, and maps 1 to
        // 10 give 0.
        maxMapTravle = (UserDatabaseController.GetCurrentMap()-1)/10;
        CheckButton();
    }

    private void CheckButton()
    {
        Next.gameObject.SetActive(true);
        Back.gameObject.SetActive(true);
        // Both checks run separately, so when the highest index is 0 both Back and Next are
        // hidden.
        if (StaticDatagame.CurrentIndexMapToTravle == 0)
        {
            Back.gameObject.SetActive(false);
        }

        if (StaticDatagame.CurrentIndexMapToTravle == maxMapTravle)
        {
            Next.gameObject.SetActive(false);
        }
    }
    
    public void ActiveRangeLevelChapter(int index)
    {
        if ((CurrentMapObject != null))
        {
            // The old instance goes first, so only one map stays under RootMap.
            UnityEngine.Object.Destroy(CurrentMapObject.gameObject);
        }
        
        CurrentMapObject = Instantiate(ListMaps[index], Vector3.zero, Quaternion.identity);
        // Passing false keeps the prefab's local placement relative to RootMap instead of its
        // world position.
        CurrentMapObject.transform.SetParent(RootMap, false);
        CheckButton();
    }

    void RemoveAllChildOfRoot(Transform root)
    {
    }
    
    public void NextMap()
    {
        // The index changes before the rebuild, so ActiveRangeLevelChapter and CheckButton both
        // see the new value.
        StaticDatagame.CurrentIndexMapToTravle++;
        ActiveRangeLevelChapter(StaticDatagame.CurrentIndexMapToTravle);

    }
    
    public void BackMap()
    {
        StaticDatagame.CurrentIndexMapToTravle--;
        ActiveRangeLevelChapter(StaticDatagame.CurrentIndexMapToTravle);

    }
}
