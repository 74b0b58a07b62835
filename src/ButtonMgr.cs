/*
 * Holds the index that ScrollContentMgr gives each generated list button.
 */
using UnityEngine;

public class ButtonMgr : MonoBehaviour {

    public int id;

}
