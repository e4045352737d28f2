/*
 * A touch element that keeps the base class's empty handlers.
 */
using UnityEngine;

public class TestGUIElement : TouchGUIElement
{

}
