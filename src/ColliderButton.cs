/*
 * Turns left-button presses on this object's collider into onPress and onClick events, ignoring
 * presses that land on UI. The mouse enter and exit callbacks keep mouseOver current. Update fires
 * onPress when the button goes down while hovering, then onClick when it is released.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ColliderButton : MonoBehaviour
{
    [SerializeField] private bool mouseOverRequired;


    [SerializeField] private bool mouseOver;
    [SerializeField] private bool pressing;
    public bool Pressing {get { return pressing; } set { pressing = value; }}

    public UnityEvent onPress;
    public UnityEvent onClick;



    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && mouseOver && !EventSystem.current.IsPointerOverGameObject())
        {
            onPress.Invoke();
            pressing = true;
        }

        if (Input.GetMouseButtonUp(0) && pressing)
        {
            // With mouseOverRequired off, any release after a press clicks; with it on, releasing
            // off the object or over UI only ends the press.
            if (!mouseOverRequired || (mouseOverRequired && mouseOver && !EventSystem.current.IsPointerOverGameObject()))                  
                onClick.Invoke();
            pressing = false;
        }
    }



    public void OnMouseEnter()
    {
        mouseOver = true;
    }

    public void OnMouseExit()
    {
        mouseOver = false;
    }
}
