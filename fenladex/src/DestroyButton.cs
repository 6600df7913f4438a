/*
 * Destroys the assigned target object when the button on this object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class DestroyButton : MonoBehaviour
{
    public GameObject DestroyTarget;

    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnButton);   
    }

    private void OnButton()
    {
        Destroy(DestroyTarget);
    }
}
