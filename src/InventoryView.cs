using UnityEngine;

//Renders the nodes/functions within a category (not the category rendering function itself).
public class InventoryView : MonoBehaviour
{
    private InventoryModel model;
    private float seperation = 1.1f;

	//when disabled, collapse the items back to their origin
    void OnDisable()
    {
        // GetItems makes a new array and never returns null, so this check always passes.
        if (model.GetItems() != null)
        {
            foreach (Transform t in model.GetItems())
            {
                t.localPosition = Vector3.zero;
            }
        }
    }
    
	//assign the model from the components
    void Awake()
    {
        model = GetComponent<InventoryModel>();
    }

	
	
    void Update()
    {
		//Obtain the items from the model if the transform of items that we obtain from the model is populated
        Transform[] items = model.GetItems();
        if (items.Length > 0)
        {
			//...and visualize it if we know its contents
            int selection = model.Selection;
            int count = items.Length;
			
            // The loop starts at the selected item, so the stack order turns with the selection
            // while i modulo count stays in range.
            for (int i = selection, j = 0; i < selection + count; ++i, ++j)
            {
				//Lerping is a "relatively" inexpensive method to render fluidity between states; i.e., the items from the array being set to 
		 	   //local position and updating their pos visually, stacked vertically around the selection
                int id = i % count;
                // j = 0 sits count/2 slots below the centre, e.g. 5 items are placed at -2.2,
                // -1.1, 0, 1.1 and 2.2.
                float distance = (j - count / 2) * seperation;
                // A fixed factor of 0.5 moves each item half of the way every frame, independent
                // of frame rate.
                items[id].localPosition = Vector3.Lerp(items[id].localPosition, new Vector3(0, distance, 0), 0.5f);
            }
			
        }
    }
}
