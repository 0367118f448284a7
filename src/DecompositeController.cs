/*
 * Shows or hides this panel's object and, in the same call, opens or closes the serialized smelt
 * controller, so the panel and its equip decomposite view change together.
 */
using UnityEngine;

public class DecompositeController : MonoBehaviour
{
    [SerializeField]
    private SmeltEquipDecompositeController smeltEquipDecompositeController;

    public void OpenDecompositeController()
    {
        this.gameObject.SetActive(true);
        this.smeltEquipDecompositeController.OpenEquipDecomposite();
    }

    public void CloseDecompositeController()
    {
        this.gameObject.SetActive(false);
        this.smeltEquipDecompositeController.CloseEquipDecomposite();
    }
}
