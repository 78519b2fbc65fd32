using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Attenzione! Questo test legge dal database e dovrebbe essere fatto sempre con un database diverso per assicurarsi che tutti gli scenari vengano testati
public class MassiveItemSpriteTest : MonoBehaviour
{
	public bool go = false;
    void Start()
		{
            if (!go)
			return;

            // Checks that every base item in the database has a sprite in the asset bundle.
            var list = DatabaseManager.Instance.GetDataService().FindAllBaseItem();
            Debug.Log("Total base item are: " + list.Count);
            var numErrors =0;
            foreach (var item in list)
			{
				        var sprite = AssetBundleManager.Instance.GetItemSprite(item.SpriteName);
						// A missing sprite is logged and counted without stopping, so one run
						// reports every missing name.
						if (sprite == null)
						{
							Debug.LogError("Sprite name " + item.SpriteName + " not found for base item " + TextManager.LocalizedItemName(item.Id));
							numErrors++;
						}

			}

            Debug.Log("ItemSpriteTest ended with " + numErrors + " error(s)");
    
        }



}
