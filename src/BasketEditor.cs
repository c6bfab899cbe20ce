/*
 * Holds a reference to a Basket and has no behaviour of its own.
 */
using UnityEngine;

public class BasketEditor : MonoBehaviour
{
    public Basket Basket;
}
