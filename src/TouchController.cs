/*
 * Turns a pointer press on this object into a player hop; the other pointer and drag handlers do
 * nothing. In Update, holding A, S or D calls ShowEffect with 1, 0 or -1 on every frame the key
 * stays down.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchController : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler,IPointerDownHandler,IPointerUpHandler,IDragHandler, IDropHandler {

	public void OnDrag(PointerEventData eventData){
		
	}
	public void OnDrop(PointerEventData eventData){
		
	}
	public void OnPointerDown(PointerEventData eventData)
	{
		PlayerController.Instance.Hop();
	}
	public void OnPointerEnter(PointerEventData eventData)
	{
		
	}
	public void OnPointerExit(PointerEventData eventData)
	{
		
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		
	}

	void Update(){
		if (Input.GetKey(KeyCode.A))
		{
			PlayerController.Instance.ShowEffect(1);
		}
		if (Input.GetKey(KeyCode.S))
		{
			PlayerController.Instance.ShowEffect(0);
		}
		if (Input.GetKey(KeyCode.D))
		{
			PlayerController.Instance.ShowEffect(-1);
		}
	}
}
