/*
 * Closes Panel by playing every Anim under it in the Out direction, then destroying Panel once all
 * of them have raised Done. A click on this object's button starts the close, and so does Escape
 * when ListenToKeyboard is set. The click listener removes itself on first use, and closeEnabled,
 * set only in Start, lets the whole sequence run at most once.
 */
using System.Collections;
using System.Collections.Generic;
using fenladex.gui;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ClosePanelButton : MonoBehaviour
{

    public GameObject Panel;
    private bool closeEnabled;
    public bool ListenToKeyboard = false;

    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnButton);
        closeEnabled = true;
    }

    private void OnButton()
    {
        GetComponent<Button>().onClick.RemoveListener(OnButton);
        StartCoroutine(Close());
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)&&ListenToKeyboard)
        {
            
            StartCoroutine(Close());
        }
    }


    public IEnumerator Close()
    {
        if(closeEnabled)
        {
        closeEnabled = false;
        Anim[] animComponents = Panel.GetComponentsInChildren<Anim>();

        int numDone = 0;
        int num = 0;
        foreach (Anim animComponent in animComponents)
        {
          
          animComponent.Done += ()=>numDone++; 
          num++;      
          animComponent.StartAnim(Anim.InOut.Out);
        }

        // Waits one frame at a time until each Anim's Done has fired. With no Anims under Panel,
        // num is 0 and the panel is destroyed in the same call.
        while (num > numDone)
        {
            yield return null;
        }

        if (Panel != null)
        {
            Destroy(Panel);
        }
        }
    }
}
