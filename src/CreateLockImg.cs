/*
 * Editor helper that gives each child holding a LevelItemUI a lock instantiated from LockItem.
 * Children whose Lock is already set are skipped, so running it again adds no duplicates.
 */
using UnityEngine;
public class CreateLockImg : MonoBehaviour
{
    public GameObject LockItem;
    private LevelItemUI currentLevelItemUi;

    public LevelItemUI CurrentLevel
    {
        get => currentLevelItemUi;
        set
        {
            Debug.Log("Value : " + value.name);
            currentLevelItemUi = value;
        }
    }

    [ContextMenu("Add lock")]
    public void CreateLock()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var scriptLevel = transform.GetChild(i).GetComponent<LevelItemUI>();
            if (scriptLevel != null)
            {
                if (scriptLevel.Lock) continue;
                scriptLevel.Lock = Instantiate(LockItem, transform.GetChild(i));
                // Zeroing the local position puts the lock on the child's pivot instead of the
                // prefab's own offset.
                scriptLevel.Lock.transform.localPosition = Vector2.zero;
            }
        }

    }
}
