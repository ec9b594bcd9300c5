/*
 * Stores two flags for a card object: Draggable, which Start clears, and Revealed, which
 * DragAndDrop reads and sets so a card is turned face up only once.
 */
using System;
using UnityEngine;

public class Card : MonoBehaviour {

    private Boolean draggable;
    private Boolean revealed;

    public bool Draggable
    {
        get
        {
            return draggable;
        }

        set
        {
            draggable = value;
        }
    }

    void Start () {
        draggable = false;
	}
	public bool Revealed
    {
        get
        {
            return revealed;
        }

        set
        {
            revealed = value;
        }
    }

}
