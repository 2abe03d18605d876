using UnityEngine;

/**
 shaking head

@param degree      degree     ; number from 0.0 to 180.0 
                             {0, 360} watching angle of Y axis 
@param speed       speed      ; number from 0.0 to 80.0 
                             {-180, 180} speed (degree/sec)
@param type        type       end nod horizontal vertical


*/


public struct SSwing
{
    public bool trigger;//行動が開始 beginning the operations
    public bool status;
    public bool flagfinish;
    public bool sw;

    //パラメータ関連
    public float degree; 
    public float speed;//振動数 frequency that operates under the
    public float t1;
    public float t2;
    public float t3;
    public string type;//根振か体振か（根振は体の角度のみ動かさない） Ne furious or holy fear (not move only purely angle of the body)
    public string pretype;//前回のtypeのmode mode of the previous type

    public Node chest;
    public Node root;
    /// <summary>
    /// root, preroot and diffroot are a current, previous and difference trio of Node values, as in
    /// STumble.
    /// </summary>
    public Node preroot;
    public Node diffroot;

}
