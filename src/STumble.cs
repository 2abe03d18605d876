/*
 * Tumble state. Besides rates and offsets, it holds three inline Nodes: root, preroot and
 * diffroot. SSwing uses these same names.
 */
using UnityEngine;

public struct STumble
{
    public bool trigger;
    public bool status;
	    
    public float rx; //x軸方向移動率
    public float ry;
    public float rz;
    public float speed; 


    public float t;

    public float diffx;
    public float diffz;
    public float prediffrx;
    public float prediffrz;
    public bool flagstop;
    public Node root;
    public Node preroot;
    public Node diffroot;
    public bool      wait;
}
