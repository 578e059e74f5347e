/*
 * A Unity component that carries one public int field, tavernIndex, and no behaviour.
 */
using UnityEngine;

public class StoryScript : MonoBehaviour {

    public int tavernIndex;
}
