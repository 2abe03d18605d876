/*
 * Stores named target poses for a jointed figure, plus named sequences of pose steps, and moves a
 * caller's ManData or Node toward a stored pose a little on each call. A pose is created by
 * makePoseID and filled per joint by addData, or by setMandata and setFlagForDefaultpose;
 * storePose then turns those stored values into the target posedata, optionally offset by the
 * current figure. Moves read only posedata, the per-node enable flag and the per-axis flags. Move
 * and MoveRootNode step a fraction of the remaining distance each call, while the Uniform and
 * Gravity pairs need their init method first and then compute values from elapsed time. All timed
 * moves share one timer1, and the root node (index 0) is moved only by the RootNode variants.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ZActorPose : MonoBehaviour {

	/// <summary>
	/// Holds poseDb entries; a pose's ID is its index in this list, so removing a single entry
	/// would shift every later ID.
	/// </summary>
	public ArrayList posedb;
	/// <summary>
	/// Holds sequenceposeDb entries indexed by the IDs from makeSequenceposeID; this class only
	/// stores and returns their entries and does not play them.
	/// </summary>
	public ArrayList sequenceposedb;
	/// <summary>
	/// Count of poses, kept equal to posedb.Count by makePoseID and deleteAllPose; it is the search
	/// bound in getPoseID and the next ID handed out.
	/// </summary>
	private int numPose;
	/// <summary>
	/// Count of sequences, with the same role for sequenceposedb as numPose has for posedb.
	/// </summary>
	private int numSequencepose;
	/// <summary>
	/// Shared by the Uniform and Gravity moves of every pose and by their root-node variants; each
	/// init method sets it to Time.time.
	/// </summary>
	private float timer1; //for Move uniform

	/// <summary>
	/// Length of every per-node array in a pose; only indices 0 to JOINT_NUM are ever touched
	/// below, so the remaining slots keep their default values.
	/// </summary>
	private const int NODE_NUM = 50;
	/// <summary>
	/// Highest node index the loops visit; because they use &lt;=, 24 nodes (0 to 23) are
	/// processed.
	/// </summary>
	private const int JOINT_NUM = 23;
	/// <summary>
	/// Fixed capacity of each sequence's poseid, speed and type arrays, set once in
	/// makeSequenceposeID.
	/// </summary>
	private const int SEQUENCEPOSEMEM = 1000;
	/// <summary>
	/// Values stored in a pose's flag array: INVALID makes every move and init method skip that
	/// node, while ENABLE lets them act on it.
	/// </summary>
	private const int INVALID = 0;
	private const int ENABLE = 1;

	/// <summary>
	/// Node indices used by addData's name lookup; indices 2, 6, 13, 17 and 23 have no name, so
	/// their stored values can be set only through setMandata or addData's RestOfAll branch.
	/// </summary>
	private const int ROOTNODE = 0;
	private const int SPINE_NUM = 1;
	private const int LEFTARM_NUM = 3;
	private const int LEFTELBOW_NUM = 4;
	private const int LEFTHAND_NUM = 5;
	private const int RIGHTARM_NUM = 7;
	private const int RIGHTELBOW_NUM = 8;
	private const int RIGHTHAND_NUM = 9;
	private const int LEFTTHIGH_NUM = 10;
	private const int LEFTSHIN_NUM = 11;
	private const int LEFTFOOT_NUM = 12;
	private const int RIGHTTHIGH_NUM = 14;
	private const int RIGHTSHIN_NUM = 15;
	private const int RIGHTFOOT_NUM = 16;
	private const int NECK_NUM = 18;
	private const int HEAD_NUM = 19;
	private const int JAW_NUM = 20;
	private const int LEFTEYE_NUM = 21;
	private const int RIGHTEYE_NUM = 22;

	/// <summary>
	/// Per-axis tolerances for deciding that a step move has ended: rotations finish within 0.5 and
	/// positions within 0.001; only Move and MoveRootNode use them.
	/// </summary>
	private const float ACCRX = 0.5f;
	private const float ACCRY = 0.5f;
	private const float ACCRZ = 0.5f;
	private const float ACCMX = 0.001f;
	private const float ACCMY = 0.001f;
	private const float ACCMZ = 0.001f;

	/*--------------------------------------------------------*/
	  /*           Constructer/Initializer and so on.           */
	  /*--------------------------------------------------------*/
	void Awake () {
		// Creating the lists here means they exist as soon as the component wakes, before Start or
		// Update; all pose and sequence methods dereference them.
		initialize();
	}
	
	// Use this for initialization
	void Start () {
	
	}

	/* Deletes everything and starts over. */
	public void reset()
	{
          // Empties both stores and zeroes both counts, so IDs restart at 0 and any ID obtained
          // earlier no longer refers to the same data.
          deleteAllPose();
          deleteAllSequencepose();
	}

	/*--------------------------------------------------------*/
	  /*          Initializes pose slot.                        */
	  /*--------------------------------------------------------*/
	public void initialize()
	{
          // Replaces both lists with new empty ones; calling it again discards all poses and
          // sequences, just as reset does.
          posedb = new ArrayList();
          sequenceposedb = new ArrayList();
          numPose = 0;
          numSequencepose = 0;
	}

	/*--------------------------------------------------------*/
	  /*          Deletes all poses and initializes slot.       */
	  /*--------------------------------------------------------*/
	public void deleteAllPose()
	{
          // The list and its count are cleared together because getPoseID and makePoseID rely on
          // numPose matching the list size.
          posedb.Clear();
          numPose = 0;
	}

	/*--------------------------------------------------------*/
	  /*          Deletes all sequenceposes and initializes slot.*/
	  /*--------------------------------------------------------*/
	public void deleteAllSequencepose()
	{
          sequenceposedb.Clear();
          numSequencepose = 0;
	}

	  /*--------------------------------------------------------*/
	  /*           Gets the id  for specified name.             */
	  /*--------------------------------------------------------*/
	public int getPoseID(string tname)
	{
      // Linear search over the first numPose entries: with duplicate names the lowest ID wins, and
      // -1 means no match. Callers must check for -1 before indexing posedb, since -1 used as an
      // index throws.
      for (int i = 0;i < numPose;i++) {
          if(((poseDb)posedb[i]).posename == tname)return i; 
      }
      return -1;
	}

	  /*--------------------------------------------------------*/
	  /*           Gets the id  for specified name.             */
	  /*--------------------------------------------------------*/
	public int getSequenceposeID(string tname)
	{
      // Same search over sequences; the first match wins and -1 means the name is absent.
      for (int i = 0;i < numSequencepose;i++) {
          if(((sequenceposeDb)sequenceposedb[i]).sequenceposename == tname)
              return i; 
      }
      return -1;
	}

	/*--------------------------------------------------------*/
	  /*           Makes pose data with specified name.         */
	  /*--------------------------------------------------------*/
	public int makePoseID(string tname)
	{
      // Names are not checked against existing poses, so a repeated name adds a second entry and
      // getPoseID returns the earlier one.
      poseDb poseData = new poseDb();
      poseData.posename = tname;

      // posedatamem holds the values given through addData or setMandata; posedata holds the
      // target that storePose computes from it, which is what the move methods read.
      poseData.posedatamem = new ManData();
      poseData.posedatamem.node = new Node[NODE_NUM];

      poseData.posedata = new ManData();
      poseData.posedata.node = new Node[NODE_NUM];

      // movecoeff holds, per node and axis, the slope and start value that the initMove methods
      // write and that MoveUniform and MoveGravity read.
      poseData.movecoeff = new moveCoeff[NODE_NUM];

      // flag enables a whole node; frx to fmz enable each axis separately with 1; frelative makes
      // storePose add the current figure's value to the stored one.
      poseData.flag = new int[NODE_NUM];
      poseData.frx = new int[NODE_NUM];
      poseData.fry = new int[NODE_NUM];
      poseData.frz = new int[NODE_NUM];
      poseData.fmx = new int[NODE_NUM];
      poseData.fmy = new int[NODE_NUM];
      poseData.fmz = new int[NODE_NUM];
      poseData.frelative = new bool[NODE_NUM];

      // All 24 used nodes start disabled, with every axis off and absolute, so a new pose moves
      // nothing until addData or setFlagForDefaultpose enables nodes.
      for (int i = 0;i <= JOINT_NUM;i++) {
          poseData.flag[i] = INVALID;
          poseData.frx[i] = 0;
          poseData.fry[i] = 0;
          poseData.frz[i] = 0;
          poseData.fmx[i] = 0;
          poseData.fmy[i] = 0;
          poseData.fmz[i] = 0;
          poseData.frelative[i] = false;
      }

      posedb.Add(poseData);

      // The new ID equals the index just appended to posedb; for example, the third pose created
      // after a reset gets ID 2.
      int newid = numPose;
      numPose++;
      return newid;
	}


	/*--------------------------------------------------------*/
	  /*             Makes sequepose data.                      */
	  /*--------------------------------------------------------*/
	public int makeSequenceposeID(string tname)
	{
      sequenceposeDb posetrackData = new sequenceposeDb();
      posetrackData.sequenceposename = tname;
      // Each sequence gets three parallel arrays of SEQUENCEPOSEMEM slots; numberofdata counts the
      // filled slots, starting at 0.
      posetrackData.poseid = new int[SEQUENCEPOSEMEM];
      posetrackData.speed = new float[SEQUENCEPOSEMEM];
      posetrackData.type = new string[SEQUENCEPOSEMEM];
      posetrackData.numberofdata = 0;
      sequenceposedb.Add(posetrackData);

      // As with poses, the returned ID is the index just appended to sequenceposedb.
      int newid = numSequencepose;
      numSequencepose++;
      return newid;
	}


	/*--------------------------------------------------------*/
	  /*                 Disables pose flag                     */
	  /*--------------------------------------------------------*/
	public void disablePoseMove(int id,int joint)
	{
	  ((poseDb)posedb[id]).flag[joint] = INVALID;
	}

	/*--------------------------------------------------------*/
	/*                       Sets memory data                       */
	/*     (move pose)                                        */
	/*--------------------------------------------------------*/
	public void setMandata(int id,ManData mandata)
	{
		// Copies all six values of nodes 0 to 23 into the stored values and touches no flag, so
		// nodes stay disabled unless enabled elsewhere. storePose is still needed before these
		// values reach the target.
		for (int i = 0;i <= JOINT_NUM;i++)
		{
			((poseDb)posedb[id]).posedatamem.node[i].mx = mandata.node[i].mx;
			((poseDb)posedb[id]).posedatamem.node[i].my = mandata.node[i].my;
			((poseDb)posedb[id]).posedatamem.node[i].mz = mandata.node[i].mz;
			((poseDb)posedb[id]).posedatamem.node[i].rx = mandata.node[i].rx;
			((poseDb)posedb[id]).posedatamem.node[i].ry = mandata.node[i].ry;
			((poseDb)posedb[id]).posedatamem.node[i].rz = mandata.node[i].rz;
		}
	}


	/*--------------------------------------------------------*/
	  /*                     Valid or invalid of flag           */
	  /*     0: Invalid,  Else: Valid                           */
	  /*--------------------------------------------------------*/
	public int getPoseMove(int id,int joint)
	{
      // Returns the raw node flag: 0 after creation or disablePoseMove, and 1 once addData or
      // setFlagForDefaultpose has enabled the node.
      return ((poseDb)posedb[id]).flag[joint];
	}


	/*--------------------------------------------------------*/
	  /*                gets poseid from sequencepose           */
	  /*--------------------------------------------------------*/
	public int getPoseidFromSequencepose(int id,int num)
	{
        // Entry num is read without comparing it to numberofdata; slots never written hold the
        // array default, which is 0 here.
        return ((sequenceposeDb)sequenceposedb[id]).poseid[num];
	}

	/*--------------------------------------------------------*/
	  /*                gets pose speed from sequencepose       */
	  /*--------------------------------------------------------*/
	public float getPosespeedFromSequencepose(int id,int num)
	{
        // Unwritten slots read as 0 speed, for the same reason.
        return ((sequenceposeDb)sequenceposedb[id]).speed[num];
	}

	/*--------------------------------------------------------*/
	  /*                gets pose type from sequencepose        */
	  /*--------------------------------------------------------*/
	public string getPosetypeFromSequencepose(int id,int num)
	{
        // Unwritten type slots read as null.
        return ((sequenceposeDb)sequenceposedb[id]).type[num];
	}

	/*--------------------------------------------------------*/
	  /*          gets number of data from sequencepose         */
	  /*--------------------------------------------------------*/
	public int getNumberofdataFromSequencepose(int id)
	{
        // Number of entries appended by addSequenceposeData; valid entry indices run from 0 to
        // this value minus one.
        return ((sequenceposeDb)sequenceposedb[id]).numberofdata;
	}

	/*--------------------------------------------------------*/
	  /*                Sets flag for default pose.             */
	  /*--------------------------------------------------------*/
	public void setFlagForDefaultpose(int id)
	{
		((poseDb)posedb[id]).flag[ROOTNODE] = INVALID;
		((poseDb)posedb[id]).frx[ROOTNODE] = 0;
		((poseDb)posedb[id]).fry[ROOTNODE] = 0;
		((poseDb)posedb[id]).frz[ROOTNODE] = 0;
		((poseDb)posedb[id]).fmx[ROOTNODE] = 0;
		((poseDb)posedb[id]).fmy[ROOTNODE] = 0;
		((poseDb)posedb[id]).fmz[ROOTNODE] = 0;
		((poseDb)posedb[id]).frelative[ROOTNODE] = false;

		// The root node (index 0) has just been disabled with all axis flags cleared. Nodes 1 to
		// 23 get every axis enabled and absolute, and their stored values are left as they are.
		for (int i = 1;i <= JOINT_NUM;i++)
		{
			((poseDb)posedb[id]).flag[i] = ENABLE;
			((poseDb)posedb[id]).frx[i] = 1;
			((poseDb)posedb[id]).fry[i] = 1;
			((poseDb)posedb[id]).frz[i] = 1;
			((poseDb)posedb[id]).fmx[i] = 1;
			((poseDb)posedb[id]).fmy[i] = 1;
			((poseDb)posedb[id]).fmz[i] = 1;
			((poseDb)posedb[id]).frelative[i] = false;
		}
	}
  /*--------------------------------------------------------*/
	  /*              Adds sequence data.                       */
	  /*--------------------------------------------------------*/
	public void addSequenceposeData(int id, int poseid ,float speed ,string type)
	{
		// Appends at index numberofdata and then increments it; the arrays hold SEQUENCEPOSEMEM
		// slots, so at most 1000 entries fit, and the next append indexes past their end.
		int i = ((sequenceposeDb)sequenceposedb[id]).numberofdata;
		((sequenceposeDb)sequenceposedb[id]).poseid[i] = poseid;
		((sequenceposeDb)sequenceposedb[id]).speed[i] = speed;
		((sequenceposeDb)sequenceposedb[id]).type[i] = type;
		((sequenceposeDb)sequenceposedb[id]).numberofdata++;
	}

	/*--------------------------------------------------------*/
	  /*      Renew the data of the specified id and part.      */
	  /*--------------------------------------------------------*/
	public void addData(int id, string joint,
	                    float rx, float ry, float rz,
	                    float mx, float my, float mz, int flagrx,int flagry,int flagrz,int flagmx,int flagmy,int flagmz, ManData mandata, bool relative)
	{
        // Maps the joint name to a node index. An unrecognised name returns without changing
        // anything, and RestOfAll is handled separately and returns early.
        int jointid;
        // Names are compared exactly, with case, through string equality.
        if (joint == "Root") jointid = ROOTNODE;
        else if (joint == "LeftThigh") jointid = LEFTTHIGH_NUM;
        else if (joint == "LeftShin") jointid = LEFTSHIN_NUM;
        else if (joint == "LeftFoot") jointid = LEFTFOOT_NUM;
        else if (joint == "RightThigh") jointid = RIGHTTHIGH_NUM;
        else if (joint == "RightShin") jointid = RIGHTSHIN_NUM;
        else if (joint == "RightFoot") jointid = RIGHTFOOT_NUM;
        else if (joint == "Chest") jointid = SPINE_NUM;
        else if (joint == "LeftUpperArm") jointid = LEFTARM_NUM;
        else if (joint == "LeftLowerArm") jointid = LEFTELBOW_NUM;
        else if (joint == "LeftHand") jointid = LEFTHAND_NUM;
        else if (joint == "RightUpperArm") jointid = RIGHTARM_NUM;
        else if (joint == "RightLowerArm") jointid = RIGHTELBOW_NUM;
        else if (joint == "RightHand") jointid = RIGHTHAND_NUM;
        else if (joint == "Neck") jointid = NECK_NUM;
        else if (joint == "Head") jointid = HEAD_NUM;
        else if (joint == "Jaw") jointid = JAW_NUM;
        else if (joint == "LeftEye") jointid = LEFTEYE_NUM;
        else if (joint == "RightEye") jointid = RIGHTEYE_NUM;
        else if (joint == "RestOfAll")
        {
        	// RestOfAll fills every node from 0 to 23 that is still INVALID, root included, giving
        	// all of them the same values and enabling them. Unlike the single-joint path, it
        	// leaves frelative unchanged.
        	for (int j = 0;j <= JOINT_NUM;j++) {
              // Because this check is made per node, RestOfAll given after the named joints
              // affects only the rest; given first, it enables everything, and later named calls
              // overwrite single nodes.
              if(((poseDb)posedb[id]).flag[j] == INVALID ) {
                  ((poseDb)posedb[id]).frx[j] = 1;
                  ((poseDb)posedb[id]).fry[j] = 1;
                  ((poseDb)posedb[id]).frz[j] = 1;
                  ((poseDb)posedb[id]).fmx[j] = 1;
                  ((poseDb)posedb[id]).fmy[j] = 1;
                  ((poseDb)posedb[id]).fmz[j] = 1;
                  // Each axis follows one three-way rule: EPPI_DEFAULT copies that axis from
                  // mandata's same node, EPPI_OMITTED clears the axis flag and keeps the stored
                  // value, and any other code stores the passed number.
                  if (flagrx == (int)E_PARSER_PARAMETER_IS.EPPI_DEFAULT)
                  {
	               ((poseDb)posedb[id]).posedatamem.node[j].rx = mandata.node[j].rx;
					}
				  else if (flagrx == (int)E_PARSER_PARAMETER_IS.EPPI_OMITTED)
					{
	               ((poseDb)posedb[id]).frx[j] = 0;
					}
				  else
				  {
               	   ((poseDb)posedb[id]).posedatamem.node[j].rx = rx;
        		  }
                  if (flagry == (int)E_PARSER_PARAMETER_IS.EPPI_DEFAULT)
				  {
	               ((poseDb)posedb[id]).posedatamem.node[j].ry = mandata.node[j].ry;
        		  }
				  else if (flagry == (int)E_PARSER_PARAMETER_IS.EPPI_OMITTED)
					{
	               ((poseDb)posedb[id]).fry[j] = 0;
					}
				  else
				  {
               	   ((poseDb)posedb[id]).posedatamem.node[j].ry = ry;
        		  }
                  if (flagrz == (int)E_PARSER_PARAMETER_IS.EPPI_DEFAULT)
				  {
	               ((poseDb)posedb[id]).posedatamem.node[j].rz = mandata.node[j].rz;
				  }
				  else if (flagrz == (int)E_PARSER_PARAMETER_IS.EPPI_OMITTED)
					{
	               ((poseDb)posedb[id]).frz[j] = 0;
					}
				  else
				  {
               	   ((poseDb)posedb[id]).posedatamem.node[j].rz = rz;
				  }
				  if (flagmx == (int)E_PARSER_PARAMETER_IS.EPPI_DEFAULT)
				  {
	               ((poseDb)posedb[id]).posedatamem.node[j].mx = mandata.node[j].mx;
				  }
				  else if (flagmx == (int)E_PARSER_PARAMETER_IS.EPPI_OMITTED)
					{
	               ((poseDb)posedb[id]).fmx[j] = 0;
					}
				  else
				  {
               	   ((poseDb)posedb[id]).posedatamem.node[j].mx = mx;
			       }
                  if (flagmy == (int)E_PARSER_PARAMETER_IS.EPPI_DEFAULT)
				  {
	               ((poseDb)posedb[id]).posedatamem.node[j].my = mandata.node[j].my;
				  }
				  else if (flagmy == (int)E_PARSER_PARAMETER_IS.EPPI_OMITTED)
					{
	               ((poseDb)posedb[id]).fmy[j] = 0;
					}
				  else
				  {
               	   ((poseDb)posedb[id]).posedatamem.node[j].my = my;
				  }
                  if (flagmz == (int)E_PARSER_PARAMETER_IS.EPPI_DEFAULT)
				  {
	               ((poseDb)posedb[id]).posedatamem.node[j].mz = mandata.node[j].mz;
				  }
				  else if (flagmz == (int)E_PARSER_PARAMETER_IS.EPPI_OMITTED)
					{
	               ((poseDb)posedb[id]).fmz[j] = 0;
					}
				  else
				  {
               	   ((poseDb)posedb[id]).posedatamem.node[j].mz = mz;
				  }
                  ((poseDb)posedb[id]).flag[j] = ENABLE;
              }
          }
          // RestOfAll ends here, so the single-joint code below runs only after one of the named
          // joints has assigned jointid.
          return;
        }
        else return;

        ((poseDb)posedb[id]).frx[jointid] = 1;
        ((poseDb)posedb[id]).fry[jointid] = 1;
        ((poseDb)posedb[id]).frz[jointid] = 1;
        ((poseDb)posedb[id]).fmx[jointid] = 1;
        ((poseDb)posedb[id]).fmy[jointid] = 1;
        ((poseDb)posedb[id]).fmz[jointid] = 1;
        // Same three-way rule for one node. All axis flags were just set to 1, so only
        // EPPI_OMITTED can turn one off; for example, flagrx 2 with flagry 0 and ry 30 leaves rx
        // out of moves and stores ry as 30.
        if (flagrx == (int)E_PARSER_PARAMETER_IS.EPPI_DEFAULT)
		{
	        ((poseDb)posedb[id]).posedatamem.node[jointid].rx = mandata.node[jointid].rx;
        }
        else if (flagrx == (int)E_PARSER_PARAMETER_IS.EPPI_OMITTED)
		{
	        ((poseDb)posedb[id]).frx[jointid] = 0;
		}
		else
        {
            ((poseDb)posedb[id]).posedatamem.node[jointid].rx = rx;
        }
        if (flagry == (int)E_PARSER_PARAMETER_IS.EPPI_DEFAULT)
	{
	        ((poseDb)posedb[id]).posedatamem.node[jointid].ry = mandata.node[jointid].ry;
        }
        else if (flagry == (int)E_PARSER_PARAMETER_IS.EPPI_OMITTED)
	{
	        ((poseDb)posedb[id]).fry[jointid] = 0;
	}
	else
        {
            ((poseDb)posedb[id]).posedatamem.node[jointid].ry = ry;
        }
        if (flagrz == (int)E_PARSER_PARAMETER_IS.EPPI_DEFAULT)
	{
	        ((poseDb)posedb[id]).posedatamem.node[jointid].rz = mandata.node[jointid].rz;
        }
	else
	if (flagrz == (int)E_PARSER_PARAMETER_IS.EPPI_OMITTED)
	{
	        ((poseDb)posedb[id]).frz[jointid] = 0;
	}
        else
        {
            ((poseDb)posedb[id]).posedatamem.node[jointid].rz = rz;
        }
	if (flagmx == (int)E_PARSER_PARAMETER_IS.EPPI_DEFAULT)
	{
	        ((poseDb)posedb[id]).posedatamem.node[jointid].mx = mandata.node[jointid].mx;
	}
        else
        if (flagmx == (int)E_PARSER_PARAMETER_IS.EPPI_OMITTED)
	{
	        ((poseDb)posedb[id]).fmx[jointid] = 0;
	}
        else
        {
            ((poseDb)posedb[id]).posedatamem.node[jointid].mx = mx;
        }
        if (flagmy == (int)E_PARSER_PARAMETER_IS.EPPI_DEFAULT)
	{
	        ((poseDb)posedb[id]).posedatamem.node[jointid].my = mandata.node[jointid].my;
        }
	else
	if (flagmy == (int)E_PARSER_PARAMETER_IS.EPPI_OMITTED)
	{
	        ((poseDb)posedb[id]).fmy[jointid] = 0;
	}
        else
        {
            ((poseDb)posedb[id]).posedatamem.node[jointid].my = my;
        }
	if (flagmz == (int)E_PARSER_PARAMETER_IS.EPPI_DEFAULT)
	{
	        ((poseDb)posedb[id]).posedatamem.node[jointid].mz = mandata.node[jointid].mz;
	}
	else
        if (flagmz == (int)E_PARSER_PARAMETER_IS.EPPI_OMITTED)
	{
	        ((poseDb)posedb[id]).fmz[jointid] = 0;
	}
        else
        {
            ((poseDb)posedb[id]).posedatamem.node[jointid].mz = mz;
        }

        ((poseDb)posedb[id]).flag[jointid] = ENABLE;
        ((poseDb)posedb[id]).frelative[jointid] = relative;
	}

	/*--------------------------------------------------------*/
	  /*        Stores target pose.                             */
	  /*--------------------------------------------------------*/
	public void storePose(int id, ManData dat)
	{
        // Turns stored values into move targets for nodes 0 to 23, whatever their flags. Call it
        // after addData or setMandata and before any move or initMove method, because those read
        // only posedata.
        for (int j = 0;j <= JOINT_NUM;j++) {
        	// A relative node adds the given figure's value: stored rx 10 plus current rx 30 gives
        	// a target of 40. An absolute node copies the stored value, so dat does not affect it.
        	if (((poseDb)posedb[id]).frelative[j])
        	{
        		((poseDb)posedb[id]).posedata.node[j].mx = ((poseDb)posedb[id]).posedatamem.node[j].mx + dat.node[j].mx;
        		((poseDb)posedb[id]).posedata.node[j].my = ((poseDb)posedb[id]).posedatamem.node[j].my + dat.node[j].my;
        		((poseDb)posedb[id]).posedata.node[j].mz = ((poseDb)posedb[id]).posedatamem.node[j].mz + dat.node[j].mz;
        		((poseDb)posedb[id]).posedata.node[j].rx = ((poseDb)posedb[id]).posedatamem.node[j].rx + dat.node[j].rx;
        		((poseDb)posedb[id]).posedata.node[j].ry = ((poseDb)posedb[id]).posedatamem.node[j].ry + dat.node[j].ry;
        		((poseDb)posedb[id]).posedata.node[j].rz = ((poseDb)posedb[id]).posedatamem.node[j].rz + dat.node[j].rz;
        	}
        	else
        	{
          	((poseDb)posedb[id]).posedata.node[j].mx = ((poseDb)posedb[id]).posedatamem.node[j].mx;
          	((poseDb)posedb[id]).posedata.node[j].my = ((poseDb)posedb[id]).posedatamem.node[j].my;
          	((poseDb)posedb[id]).posedata.node[j].mz = ((poseDb)posedb[id]).posedatamem.node[j].mz;
          	((poseDb)posedb[id]).posedata.node[j].rx = ((poseDb)posedb[id]).posedatamem.node[j].rx;
          	((poseDb)posedb[id]).posedata.node[j].ry = ((poseDb)posedb[id]).posedatamem.node[j].ry;
          	((poseDb)posedb[id]).posedata.node[j].rz = ((poseDb)posedb[id]).posedatamem.node[j].rz;
      	}
     	}
	}

	/*--------------------------------------------------------*/
	  /*        Moves RootNode position.                        */
	  /*--------------------------------------------------------*/
	public bool MoveRootNode(int id, ref Node dat,
		float speed)
	{
		// Steps the root node toward its target by a fraction of the remaining distance on each
		// call; with the root disabled it returns false at once and leaves dat unchanged.
		bool move;
      float mul1 = speed;
      move = false;
      // The fraction is capped at 1, which reaches the target in one call; values at or below 1
      // pass unchanged, so 0.25 covers a quarter of what remains on each call.
      if (mul1 > 1.0f) mul1 = 1.0f;

		// The root moves only when its flag is ENABLE; setFlagForDefaultpose leaves it disabled,
		// so only addData with "Root" or RestOfAll enables it.
		if (((poseDb)posedb[id]).flag[ROOTNODE] == ENABLE){
		  move = true;
        float rxdis;
        // Distance is measured before the step, and a disabled axis counts as distance 0, so it
        // never keeps the move going.
        if (((poseDb)posedb[id]).frx[ROOTNODE] == 1)
        {
            rxdis = ((poseDb)posedb[id]).posedata.node[ROOTNODE].rx - dat.rx;
            dat.rx = dat.rx + rxdis * mul1;
        }
        else rxdis = 0.0f;
        float rydis;
        if (((poseDb)posedb[id]).fry[ROOTNODE] == 1)
        {
            rydis = ((poseDb)posedb[id]).posedata.node[ROOTNODE].ry - dat.ry;
            dat.ry = dat.ry + rydis * mul1;
        }
        else rydis = 0.0f;
        float rzdis;
        if (((poseDb)posedb[id]).frz[ROOTNODE] == 1)
        {
            rzdis = ((poseDb)posedb[id]).posedata.node[ROOTNODE].rz - dat.rz;
            dat.rz = dat.rz + rzdis * mul1;
        }
        else rzdis = 0.0f;
        float mxdis;
        if (((poseDb)posedb[id]).fmx[ROOTNODE] == 1)
        {
            mxdis = ((poseDb)posedb[id]).posedata.node[ROOTNODE].mx - dat.mx;
            dat.mx = dat.mx + mxdis * mul1;
        }
        else mxdis = 0.0f;
        float mydis;
        if (((poseDb)posedb[id]).fmy[ROOTNODE] == 1)
        {
            mydis = ((poseDb)posedb[id]).posedata.node[ROOTNODE].my - dat.my;
            dat.my = dat.my + mydis * mul1;
        }
        else mydis = 0.0f;
        float mzdis;
        if (((poseDb)posedb[id]).fmz[ROOTNODE] == 1)
        {
            mzdis = ((poseDb)posedb[id]).posedata.node[ROOTNODE].mz - dat.mz;
            dat.mz = dat.mz + mzdis * mul1;
        }
        else mzdis = 0.0f;
        /* Check if movement end */
        if (Mathf.Abs(rxdis) < ACCRX &&
            Mathf.Abs(rydis) < ACCRY &&
            Mathf.Abs(rzdis) < ACCRZ &&
            Mathf.Abs(mxdis) < ACCMX &&
            Mathf.Abs(mydis) < ACCMY &&
            Mathf.Abs(mzdis) < ACCMZ) {
            // The move ends only when every axis is strictly under its tolerance. For a target rx
            // of 10 from 0 at speed 0.5, the distances are 10, 5, 2.5, 1.25, 0.625 and then
            // 0.3125, so the sixth call returns false.
            move = false;
        }
      }
      // Returns true while the root is still approaching its target.
      return move;
	}
	
	/*--------------------------------------------------------*/
	  /*        Moves towards target pose.                      */
	  /*--------------------------------------------------------*/
	public bool Move(int id, ref ManData dat,
		float speed)
	{
      // Steps nodes 1 to 23 toward the target; the root is excluded and handled by MoveRootNode.
      // movend becomes 1 as soon as any enabled axis of any enabled node is still farther than its
      // tolerance.
      int movend = 0;
      float mul1 = speed;

      // Same cap as in MoveRootNode: at most the full remaining distance is covered in one call.
      if (mul1 > 1.0f) mul1 = 1.0f;

		// Disabled nodes, and disabled axes inside an enabled node, are left exactly as they are
		// in dat.
		for (int j = 1;j <= JOINT_NUM;j++) {
      		if (((poseDb)posedb[id]).flag[j] == ENABLE) {
      			float rxdis; 
      			// As for the root, the distance is taken before the step, and a disabled axis
      			// counts as 0.
      			if (((poseDb)posedb[id]).frx[j] == 1)
      			{
      				rxdis = ((poseDb)posedb[id]).posedata.node[j].rx - dat.node[j].rx;
      				dat.node[j].rx = dat.node[j].rx + rxdis*mul1;
      			}
      			else rxdis = 0.0f;
      			
      			float rydis; 
      			
      			if (((poseDb)posedb[id]).fry[j] == 1)
      			{
      				rydis = ((poseDb)posedb[id]).posedata.node[j].ry - dat.node[j].ry;
      				dat.node[j].ry = dat.node[j].ry + rydis*mul1;
      			}
      			else rydis = 0.0f;
      			
      			float rzdis; 
      			if (((poseDb)posedb[id]).frz[j] == 1)
      			{
      				rzdis = ((poseDb)posedb[id]).posedata.node[j].rz - dat.node[j].rz;
      				dat.node[j].rz = dat.node[j].rz + rzdis*mul1;
      			}
      			else rzdis = 0.0f;
      			
      			float mxdis;
      			if (((poseDb)posedb[id]).fmx[j] == 1)
      			{
      				mxdis = ((poseDb)posedb[id]).posedata.node[j].mx - dat.node[j].mx;
      				dat.node[j].mx = dat.node[j].mx + mxdis*mul1;
      			}
      			else mxdis = 0.0f;
      			
      			float mydis;
      			if (((poseDb)posedb[id]).fmy[j] == 1)
      			{
      				mydis = ((poseDb)posedb[id]).posedata.node[j].my - dat.node[j].my;
      				dat.node[j].my = dat.node[j].my + mydis*mul1;
      			}
      			else mydis = 0.0f;
      			
      			float mzdis;  
      			if (((poseDb)posedb[id]).fmz[j] == 1)
      			{
	      			mzdis = ((poseDb)posedb[id]).posedata.node[j].mz - dat.node[j].mz;
      				dat.node[j].mz = dat.node[j].mz + mzdis*mul1;
      			}
      			else mzdis = 0.0f;

          /* Check if movement end */
      			if (Mathf.Abs(rxdis) > ACCRX ||
		            Mathf.Abs(rydis) > ACCRY ||
		            Mathf.Abs(rzdis) > ACCRZ ||
		            Mathf.Abs(mxdis) > ACCMX ||
		            Mathf.Abs(mydis) > ACCMY ||
		            Mathf.Abs(mzdis) > ACCMZ)
		       movend |= 1;

		   }
		}

	  
      // Returns true while anything still moves. A distance exactly equal to its tolerance counts
      // as finished here, whereas MoveRootNode counts it as still moving.
      if (movend == 1) {
        return true;
      } else {
        return false;
      }
	}
	/*--------------------------------------------------------*/
	  /*        Calculates the coefficients for movement.       */
	  /*--------------------------------------------------------*/
	public void initMoveUniform(int id, ManData dat, float time)
	{
		// For each enabled axis of nodes 0 to 23, records a slope (distance per second) and the
		// start value, for MoveUniform to evaluate as slope times elapsed time plus start.
		// posedata must already hold the target from storePose.
		float mul1 = time;

		// A non-positive duration becomes 0.0001 to avoid dividing by zero; MoveUniform then snaps
		// to the target, because its own time is at most 0.01.
		if (mul1 <= 0.0f) mul1 = 0.0001f;
		
		for (int j = 0;j <= JOINT_NUM;j++) {
			if(((poseDb)posedb[id]).flag[j] == ENABLE) {
				float poseRXDistance; 
				if (((poseDb)posedb[id]).frx[j] == 1)
				{
					// For example, a target rx of 90 from a current 30 over 2 seconds gives slope
					// 30 and start 30.
					poseRXDistance = ((poseDb)posedb[id]).posedata.node[j].rx - dat.node[j].rx;
					((poseDb)posedb[id]).movecoeff[j].rxua = poseRXDistance / mul1;
					((poseDb)posedb[id]).movecoeff[j].rxub = dat.node[j].rx;
				}
				float poseRYDistance; 
				if (((poseDb)posedb[id]).fry[j] == 1)
				{
					poseRYDistance = ((poseDb)posedb[id]).posedata.node[j].ry - dat.node[j].ry;
					((poseDb)posedb[id]).movecoeff[j].ryua = poseRYDistance / mul1;
					((poseDb)posedb[id]).movecoeff[j].ryub = dat.node[j].ry;
				}
				float poseRZDistance; 
				if (((poseDb)posedb[id]).frz[j] == 1)
				{
					poseRZDistance = ((poseDb)posedb[id]).posedata.node[j].rz - dat.node[j].rz;
					((poseDb)posedb[id]).movecoeff[j].rzua = poseRZDistance / mul1;
					((poseDb)posedb[id]).movecoeff[j].rzub = dat.node[j].rz;
				}
				float poseMXDistance;
				if (((poseDb)posedb[id]).fmx[j] == 1)
				{
					poseMXDistance = ((poseDb)posedb[id]).posedata.node[j].mx - dat.node[j].mx;
					((poseDb)posedb[id]).movecoeff[j].mxua = poseMXDistance / mul1;
					((poseDb)posedb[id]).movecoeff[j].mxub = dat.node[j].mx;
				}
				float poseMYDistance;
				if (((poseDb)posedb[id]).fmy[j] == 1)
				{
					poseMYDistance = ((poseDb)posedb[id]).posedata.node[j].my - dat.node[j].my;
					((poseDb)posedb[id]).movecoeff[j].myua = poseMYDistance / mul1;
					((poseDb)posedb[id]).movecoeff[j].myub = dat.node[j].my;
				}
				
				float poseMZDistance;
				if (((poseDb)posedb[id]).fmz[j] == 1)
				{
					poseMZDistance = ((poseDb)posedb[id]).posedata.node[j].mz - dat.node[j].mz;
					((poseDb)posedb[id]).movecoeff[j].mzua = poseMZDistance / mul1;
					((poseDb)posedb[id]).movecoeff[j].mzub = dat.node[j].mz;

				}
				
			  }
         }
          // Marks the start of the timed move. timer1 is shared by every pose and by all Uniform
          // and Gravity moves, so a later init call restarts the clock for any move still in
          // progress.
          timer1 = Time.time;
	}

	/*--------------------------------------------------------*/
	  /*        Calculates the coefficients for movement.       */
	  /*--------------------------------------------------------*/
	public void initMoveUniformRootNode(int id, Node dat, float time)
	{
		// Root-node counterpart of initMoveUniform, taking a single Node; it writes movecoeff[0],
		// which initMoveUniform also writes when the root is enabled.
		float mul1 = time;

		if (mul1 <= 0.0f) mul1 = 0.0001f;
		
		// If the root is disabled, movecoeff[0] is left as it was, but the timer below is still
		// reset.
		int j = ROOTNODE;
		if(((poseDb)posedb[id]).flag[j] == ENABLE) {
			float poseRXDistance; 
			if (((poseDb)posedb[id]).frx[j] == 1)
			{
				poseRXDistance = ((poseDb)posedb[id]).posedata.node[j].rx - dat.rx;
				((poseDb)posedb[id]).movecoeff[j].rxua = poseRXDistance / mul1;
				((poseDb)posedb[id]).movecoeff[j].rxub = dat.rx;
			}
			float poseRYDistance; 
			if (((poseDb)posedb[id]).fry[j] == 1)
			{
				poseRYDistance = ((poseDb)posedb[id]).posedata.node[j].ry - dat.ry;
				((poseDb)posedb[id]).movecoeff[j].ryua = poseRYDistance / mul1;
				((poseDb)posedb[id]).movecoeff[j].ryub = dat.ry;
			}
			float poseRZDistance; 
			if (((poseDb)posedb[id]).frz[j] == 1)
			{
				poseRZDistance = ((poseDb)posedb[id]).posedata.node[j].rz - dat.rz;
				((poseDb)posedb[id]).movecoeff[j].rzua = poseRZDistance / mul1;
				((poseDb)posedb[id]).movecoeff[j].rzub = dat.rz;
			}
			float poseMXDistance;
			if (((poseDb)posedb[id]).fmx[j] == 1)
			{
				poseMXDistance = ((poseDb)posedb[id]).posedata.node[j].mx - dat.mx;
				((poseDb)posedb[id]).movecoeff[j].mxua = poseMXDistance / mul1;
				((poseDb)posedb[id]).movecoeff[j].mxub = dat.mx;
			}
			float poseMYDistance;
			if (((poseDb)posedb[id]).fmy[j] == 1)
			{
				poseMYDistance = ((poseDb)posedb[id]).posedata.node[j].my - dat.my;
				((poseDb)posedb[id]).movecoeff[j].myua = poseMYDistance / mul1;
				((poseDb)posedb[id]).movecoeff[j].myub = dat.my;
			}
			
			float poseMZDistance;
			if (((poseDb)posedb[id]).fmz[j] == 1)
			{
				poseMZDistance = ((poseDb)posedb[id]).posedata.node[j].mz - dat.mz;
				((poseDb)posedb[id]).movecoeff[j].mzua = poseMZDistance / mul1;
				((poseDb)posedb[id]).movecoeff[j].mzub = dat.mz;
				
			}
			
		  }
        // Also resets the shared timer1; Time.time does not change within a frame, so calling this
        // in the same frame as initMoveUniform gives both the same start time.
        timer1 = Time.time;
	}

	/*--------------------------------------------------------*/
	  /*        Moves uniformly towards target pose.            */
	  /*--------------------------------------------------------*/
	public bool MoveUniform(int id, ref ManData dat,float time)
	{
		// Evaluates the linear move at the time elapsed since the last init call. time should
		// equal the duration given to initMoveUniform, or the end value will differ from the
		// target.
		bool move;
      float dtime = 0.0f;
      move = true;

        dtime = Time.time-timer1;
        // Once elapsed time passes the duration, it is clamped so nodes land on the target and the
        // call returns false. With slope 30, start 30 and a duration of 2, elapsed 1 gives 60 and
        // elapsed 2.5 gives 90.
        if (time - dtime < 0.0f) {
            dtime = time;
            move = false;
        }

      // Durations of 0.01 or less skip interpolation and copy the target directly; the return
      // value still follows the elapsed-time check above.
      if (time > 0.01f) {
              // Only nodes 1 to 23 are written; the root goes through MoveUniformRootNode.
              for (int j = 1;j <= JOINT_NUM;j++) {
          if (((poseDb)posedb[id]).flag[j] == ENABLE) {
              if (((poseDb)posedb[id]).frx[j] == 1)
                  dat.node[j].rx = ((poseDb)posedb[id]).movecoeff[j].rxua * dtime + ((poseDb)posedb[id]).movecoeff[j].rxub;
              if (((poseDb)posedb[id]).fry[j] == 1)
                  dat.node[j].ry = ((poseDb)posedb[id]).movecoeff[j].ryua * dtime + ((poseDb)posedb[id]).movecoeff[j].ryub;
              if (((poseDb)posedb[id]).frz[j] == 1)
                  dat.node[j].rz = ((poseDb)posedb[id]).movecoeff[j].rzua * dtime + ((poseDb)posedb[id]).movecoeff[j].rzub;
              if (((poseDb)posedb[id]).fmx[j] == 1)
			  {
                  dat.node[j].mx = ((poseDb)posedb[id]).movecoeff[j].mxua * dtime + ((poseDb)posedb[id]).movecoeff[j].mxub;
				  }
              if (((poseDb)posedb[id]).fmy[j] == 1)
                  dat.node[j].my = ((poseDb)posedb[id]).movecoeff[j].myua * dtime + ((poseDb)posedb[id]).movecoeff[j].myub;
              if (((poseDb)posedb[id]).fmz[j] == 1)
                  dat.node[j].mz = ((poseDb)posedb[id]).movecoeff[j].mzua * dtime + ((poseDb)posedb[id]).movecoeff[j].mzub;
            }
         }
        } else {
          for (int j = 1;j <= JOINT_NUM;j++) {
          if (((poseDb)posedb[id]).flag[j] == ENABLE) {
              if (((poseDb)posedb[id]).frx[j] == 1)
                  dat.node[j].rx = ((poseDb)posedb[id]).posedata.node[j].rx ;
              if (((poseDb)posedb[id]).fry[j] == 1)
                  dat.node[j].ry = ((poseDb)posedb[id]).posedata.node[j].ry ;
              if (((poseDb)posedb[id]).frz[j] == 1)
                  dat.node[j].rz = ((poseDb)posedb[id]).posedata.node[j].rz ;
              if (((poseDb)posedb[id]).fmx[j] == 1)
                  dat.node[j].mx = ((poseDb)posedb[id]).posedata.node[j].mx ;
              if (((poseDb)posedb[id]).fmy[j] == 1)
                  dat.node[j].my = ((poseDb)posedb[id]).posedata.node[j].my ;
              if (((poseDb)posedb[id]).fmz[j] == 1)
                  dat.node[j].mz = ((poseDb)posedb[id]).posedata.node[j].mz;
            }
          }
        }
      // Stays true until a call finds the duration has passed; that call writes the final values
      // and returns false.
      return move;
	}

	/*--------------------------------------------------------*/
	  /*        Moves uniformly towards target RootNode.       */
	  /*--------------------------------------------------------*/
	public bool MoveUniformRootNode(int id, ref Node dat, float time)
	{
		// Root-node version of MoveUniform. It reads movecoeff[0], set by initMoveUniformRootNode
		// or by initMoveUniform when the root is enabled, and the same shared timer1.
		bool move;
      float dtime = 0.0f;
      move = true;

        dtime = Time.time-timer1;
        if (time - dtime < 0.0f) {
            dtime = time;
            move = false;
        }

      // Same split as in MoveUniform: interpolate for durations over 0.01, otherwise copy the root
      // target directly.
      if (time > 0.01f) {
      	int j = ROOTNODE;
          if (((poseDb)posedb[id]).flag[j] == ENABLE) {
              if (((poseDb)posedb[id]).frx[j] == 1)
                  dat.rx = ((poseDb)posedb[id]).movecoeff[j].rxua * dtime + ((poseDb)posedb[id]).movecoeff[j].rxub;
              if (((poseDb)posedb[id]).fry[j] == 1)
                  dat.ry = ((poseDb)posedb[id]).movecoeff[j].ryua * dtime + ((poseDb)posedb[id]).movecoeff[j].ryub;
              if (((poseDb)posedb[id]).frz[j] == 1)
                  dat.rz = ((poseDb)posedb[id]).movecoeff[j].rzua * dtime + ((poseDb)posedb[id]).movecoeff[j].rzub;
              if (((poseDb)posedb[id]).fmx[j] == 1)
                  dat.mx = ((poseDb)posedb[id]).movecoeff[j].mxua * dtime + ((poseDb)posedb[id]).movecoeff[j].mxub;
              if (((poseDb)posedb[id]).fmy[j] == 1)
                  dat.my = ((poseDb)posedb[id]).movecoeff[j].myua * dtime + ((poseDb)posedb[id]).movecoeff[j].myub;
              if (((poseDb)posedb[id]).fmz[j] == 1)
                  dat.mz = ((poseDb)posedb[id]).movecoeff[j].mzua * dtime + ((poseDb)posedb[id]).movecoeff[j].mzub;
            }

        } else {
          int j = ROOTNODE;
          if (((poseDb)posedb[id]).flag[j] == ENABLE) {
              if (((poseDb)posedb[id]).frx[j] == 1)
                  dat.rx = ((poseDb)posedb[id]).posedata.node[j].rx ;
              if (((poseDb)posedb[id]).fry[j] == 1)
                  dat.ry = ((poseDb)posedb[id]).posedata.node[j].ry ;
              if (((poseDb)posedb[id]).frz[j] == 1)
                  dat.rz = ((poseDb)posedb[id]).posedata.node[j].rz ;
              if (((poseDb)posedb[id]).fmx[j] == 1)
                  dat.mx = ((poseDb)posedb[id]).posedata.node[j].mx ;
              if (((poseDb)posedb[id]).fmy[j] == 1)
                  dat.my = ((poseDb)posedb[id]).posedata.node[j].my ;
              if (((poseDb)posedb[id]).fmz[j] == 1)
                  dat.mz = ((poseDb)posedb[id]).posedata.node[j].mz;
            }
        }
      // False only after the duration has elapsed, as in MoveUniform.
      return move;
	}

	/*--------------------------------------------------------*/
	  /*        Calculates the coefficients for movement.       */
	  /*--------------------------------------------------------*/
	public void initMoveGravity(int id, ManData dat, float time)
	{
		// Prepares a move whose progress grows with the square of time: the slope is distance
		// divided by duration squared, and the start is the current value. A target of 10 from 0
		// over 2 seconds gives 2.5 per second squared.
		float dtime = time*time;

		// The duration is squared first, so only zero reaches this guard, which avoids division by
		// zero; a negative duration squares to a positive value.
		if (dtime <= 0.0f) dtime = 0.0000001f;
		for (int j = 0;j <= JOINT_NUM;j++) {
        if(((poseDb)posedb[id]).flag[j] == ENABLE) {
            float poseRXDistance; 
            if (((poseDb)posedb[id]).frx[j] == 1)
            {
                // The same slope-and-start pattern repeats for each enabled axis of nodes 0 to 23.
                poseRXDistance = ((poseDb)posedb[id]).posedata.node[j].rx - dat.node[j].rx;
                ((poseDb)posedb[id]).movecoeff[j].rxga = poseRXDistance / dtime;
                ((poseDb)posedb[id]).movecoeff[j].rxgb = dat.node[j].rx;
            }
            float poseRYDistance; 
            if (((poseDb)posedb[id]).fry[j] == 1)
            {
        		poseRYDistance = ((poseDb)posedb[id]).posedata.node[j].ry - dat.node[j].ry;
                ((poseDb)posedb[id]).movecoeff[j].ryga = poseRYDistance / dtime;
                ((poseDb)posedb[id]).movecoeff[j].rygb = dat.node[j].ry;
            }
            float poseRZDistance; 
            if (((poseDb)posedb[id]).frz[j] == 1)
            {
        		poseRZDistance = ((poseDb)posedb[id]).posedata.node[j].rz - dat.node[j].rz;
                ((poseDb)posedb[id]).movecoeff[j].rzga = poseRZDistance / dtime;
                ((poseDb)posedb[id]).movecoeff[j].rzgb = dat.node[j].rz;
            }
            float poseMXDistance;
            if (((poseDb)posedb[id]).fmx[j] == 1)
            {
                poseMXDistance = ((poseDb)posedb[id]).posedata.node[j].mx - dat.node[j].mx;
                ((poseDb)posedb[id]).movecoeff[j].mxga = poseMXDistance / dtime;
                ((poseDb)posedb[id]).movecoeff[j].mxgb = dat.node[j].mx;
            }
            float poseMYDistance;
            if (((poseDb)posedb[id]).fmy[j] == 1)
            {
                poseMYDistance = ((poseDb)posedb[id]).posedata.node[j].my - dat.node[j].my;
                ((poseDb)posedb[id]).movecoeff[j].myga = poseMYDistance / dtime;
                ((poseDb)posedb[id]).movecoeff[j].mygb = dat.node[j].my;
            }

            float poseMZDistance;
            if (((poseDb)posedb[id]).fmz[j] == 1)
            {
                poseMZDistance = ((poseDb)posedb[id]).posedata.node[j].mz - dat.node[j].mz;
                ((poseDb)posedb[id]).movecoeff[j].mzga = poseMZDistance / dtime;
                ((poseDb)posedb[id]).movecoeff[j].mzgb = dat.node[j].mz;
            }

        }
     }
      // Restarts the shared timer1, which MoveGravity measures from.
      timer1 = Time.time;
	}

	/*--------------------------------------------------------*/
	  /*        Calculates the coefficients for movement(RootNode). */
	  /*--------------------------------------------------------*/
	public void initMoveGravityRootNode(int id, Node dat, float time)
	{
		// Root-node counterpart of initMoveGravity; it writes only the root's gravity coefficients
		// and resets the shared timer.
		float dtime = time*time;

		if (dtime <= 0.0f) dtime = 0.0000001f;
		int j = ROOTNODE;
        if(((poseDb)posedb[id]).flag[j] == ENABLE) {
            float poseRXDistance; 
            if (((poseDb)posedb[id]).frx[j] == 1)
            {
                poseRXDistance = ((poseDb)posedb[id]).posedata.node[j].rx - dat.rx;
                ((poseDb)posedb[id]).movecoeff[j].rxga = poseRXDistance / dtime;
                ((poseDb)posedb[id]).movecoeff[j].rxgb = dat.rx;
            }
            float poseRYDistance; 
            if (((poseDb)posedb[id]).fry[j] == 1)
            {
        		poseRYDistance = ((poseDb)posedb[id]).posedata.node[j].ry - dat.ry;
                ((poseDb)posedb[id]).movecoeff[j].ryga = poseRYDistance / dtime;
                ((poseDb)posedb[id]).movecoeff[j].rygb = dat.ry;
            }
            float poseRZDistance; 
            if (((poseDb)posedb[id]).frz[j] == 1)
            {
        		poseRZDistance = ((poseDb)posedb[id]).posedata.node[j].rz - dat.rz;
                ((poseDb)posedb[id]).movecoeff[j].rzga = poseRZDistance / dtime;
                ((poseDb)posedb[id]).movecoeff[j].rzgb = dat.rz;
            }
            float poseMXDistance;
            if (((poseDb)posedb[id]).fmx[j] == 1)
            {
                poseMXDistance = ((poseDb)posedb[id]).posedata.node[j].mx - dat.mx;
                ((poseDb)posedb[id]).movecoeff[j].mxga = poseMXDistance / dtime;
                ((poseDb)posedb[id]).movecoeff[j].mxgb = dat.mx;
            }
            float poseMYDistance;
            if (((poseDb)posedb[id]).fmy[j] == 1)
            {
                poseMYDistance = ((poseDb)posedb[id]).posedata.node[j].my - dat.my;
                ((poseDb)posedb[id]).movecoeff[j].myga = poseMYDistance / dtime;
                ((poseDb)posedb[id]).movecoeff[j].mygb = dat.my;
            }

            float poseMZDistance;
            if (((poseDb)posedb[id]).fmz[j] == 1)
            {
                poseMZDistance = ((poseDb)posedb[id]).posedata.node[j].mz - dat.mz;
                ((poseDb)posedb[id]).movecoeff[j].mzga = poseMZDistance / dtime;
                ((poseDb)posedb[id]).movecoeff[j].mzgb = dat.mz;
            }
		}
		// Resets timer1 even when the root is disabled.
		timer1 = Time.time;
	}
	
	
	/*--------------------------------------------------------*/
	  /*        Moves towards target pose slowly and gradually.  */
	  /*--------------------------------------------------------*/
	public bool MoveGravity(int id, ref ManData dat , float time)
	{
		// Evaluates the quadratic move: elapsed time is clamped to the duration, squared, and
		// multiplied by the slope, then added to the start. In the 2-second example, elapsed 1
		// gives 2.5 and elapsed 2 gives 10, so motion starts slowly and speeds up.
		bool move;
      float dtime = 0.0f;
      move = true;

        dtime = Time.time-timer1;
        if (time - dtime < 0.0f) {
            dtime = time;
            move = false;
        }
        // Squaring comes after clamping, so the final value is slope times duration squared plus
        // start, which equals the target when the same duration was given to initMoveGravity.
        dtime *= dtime;

      // Durations of 0.01 or less snap to the target, as in MoveUniform.
      if (time > 0.01f) {
          for (int j = 1;j <= JOINT_NUM;j++) {
          if (((poseDb)posedb[id]).flag[j] == ENABLE) {
              if (((poseDb)posedb[id]).frx[j] == 1)
                  dat.node[j].rx = ((poseDb)posedb[id]).movecoeff[j].rxga * dtime + ((poseDb)posedb[id]).movecoeff[j].rxgb;
              if (((poseDb)posedb[id]).fry[j] == 1)
                  dat.node[j].ry = ((poseDb)posedb[id]).movecoeff[j].ryga * dtime + ((poseDb)posedb[id]).movecoeff[j].rygb;
              if (((poseDb)posedb[id]).frz[j] == 1)
                  dat.node[j].rz = ((poseDb)posedb[id]).movecoeff[j].rzga * dtime + ((poseDb)posedb[id]).movecoeff[j].rzgb;
              if (((poseDb)posedb[id]).fmx[j] == 1)
                  dat.node[j].mx = ((poseDb)posedb[id]).movecoeff[j].mxga * dtime + ((poseDb)posedb[id]).movecoeff[j].mxgb;
              if (((poseDb)posedb[id]).fmy[j] == 1)
                  dat.node[j].my = ((poseDb)posedb[id]).movecoeff[j].myga * dtime + ((poseDb)posedb[id]).movecoeff[j].mygb;
              if (((poseDb)posedb[id]).fmz[j] == 1)
                  dat.node[j].mz = ((poseDb)posedb[id]).movecoeff[j].mzga * dtime + ((poseDb)posedb[id]).movecoeff[j].mzgb;
            }
        }
      } else {
          // Copies posedata into the enabled axes of nodes 1 to 23.
          for (int j = 1;j <= JOINT_NUM;j++) {
          if (((poseDb)posedb[id]).flag[j] == ENABLE) {
              if (((poseDb)posedb[id]).frx[j] == 1)
                  dat.node[j].rx = ((poseDb)posedb[id]).posedata.node[j].rx ;
              if (((poseDb)posedb[id]).fry[j] == 1)
                  dat.node[j].ry = ((poseDb)posedb[id]).posedata.node[j].ry ;
              if (((poseDb)posedb[id]).frz[j] == 1)
                  dat.node[j].rz = ((poseDb)posedb[id]).posedata.node[j].rz ;
              if (((poseDb)posedb[id]).fmx[j] == 1)
                  dat.node[j].mx = ((poseDb)posedb[id]).posedata.node[j].mx ;
              if (((poseDb)posedb[id]).fmy[j] == 1)
                  dat.node[j].my = ((poseDb)posedb[id]).posedata.node[j].my ;
              if (((poseDb)posedb[id]).fmz[j] == 1)
                  dat.node[j].mz = ((poseDb)posedb[id]).posedata.node[j].mz;
            }
          }

      }
     // True until a call finds the duration has passed.
     return move;
	}
	
	/*--------------------------------------------------------*/
	  /*        Moves root node towards target pose slowly and gradually.  */
	  /*--------------------------------------------------------*/
	public bool MoveGravityRootNode(int id, ref Node dat , float time)
	{
		// Root-node version of MoveGravity, using the root coefficients from
		// initMoveGravityRootNode and the shared timer1.
		bool move;
      float dtime = 0.0f;
      move = true;

        dtime = Time.time-timer1;
        if (time - dtime < 0.0f) {
            dtime = time;
            move = false;
        }
        // Clamped, then squared, as in MoveGravity, so the last value matches the root target.
        dtime *= dtime;

      // Interpolate for durations over 0.01; otherwise copy the root target directly.
      if (time > 0.01f) {
          int j = ROOTNODE;
          if (((poseDb)posedb[id]).flag[j] == ENABLE) {
              if (((poseDb)posedb[id]).frx[j] == 1)
                  dat.rx = ((poseDb)posedb[id]).movecoeff[j].rxga * dtime + ((poseDb)posedb[id]).movecoeff[j].rxgb;
              if (((poseDb)posedb[id]).fry[j] == 1)
                  dat.ry = ((poseDb)posedb[id]).movecoeff[j].ryga * dtime + ((poseDb)posedb[id]).movecoeff[j].rygb;
              if (((poseDb)posedb[id]).frz[j] == 1)
                  dat.rz = ((poseDb)posedb[id]).movecoeff[j].rzga * dtime + ((poseDb)posedb[id]).movecoeff[j].rzgb;
              if (((poseDb)posedb[id]).fmx[j] == 1)
                  dat.mx = ((poseDb)posedb[id]).movecoeff[j].mxga * dtime + ((poseDb)posedb[id]).movecoeff[j].mxgb;
              if (((poseDb)posedb[id]).fmy[j] == 1)
                  dat.my = ((poseDb)posedb[id]).movecoeff[j].myga * dtime + ((poseDb)posedb[id]).movecoeff[j].mygb;
              if (((poseDb)posedb[id]).fmz[j] == 1)
                  dat.mz = ((poseDb)posedb[id]).movecoeff[j].mzga * dtime + ((poseDb)posedb[id]).movecoeff[j].mzgb;
            }
      } else {
          int j = ROOTNODE;
          if (((poseDb)posedb[id]).flag[j] == ENABLE) {
              if (((poseDb)posedb[id]).frx[j] == 1)
                  dat.rx = ((poseDb)posedb[id]).posedata.node[j].rx ;
              if (((poseDb)posedb[id]).fry[j] == 1)
                  dat.ry = ((poseDb)posedb[id]).posedata.node[j].ry ;
              if (((poseDb)posedb[id]).frz[j] == 1)
                  dat.rz = ((poseDb)posedb[id]).posedata.node[j].rz ;
              if (((poseDb)posedb[id]).fmx[j] == 1)
                  dat.mx = ((poseDb)posedb[id]).posedata.node[j].mx ;
              if (((poseDb)posedb[id]).fmy[j] == 1)
                  dat.my = ((poseDb)posedb[id]).posedata.node[j].my ;
              if (((poseDb)posedb[id]).fmz[j] == 1)
                  dat.mz = ((poseDb)posedb[id]).posedata.node[j].mz;
            }
      }
     // False only once the duration has elapsed.
     return move;
	}




	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Codes for the flagrx to flagmz arguments of addData, deciding for each axis where its value
	/// comes from.
	/// </summary>
	private enum E_PARSER_PARAMETER_IS {
		/// <summary>
		/// Use the number passed in; addData treats any unlisted code the same way.
		/// </summary>
		EPPI_SPECIFIED = 0,
		/// <summary>
		/// Take the value from the same node of addData's mandata argument.
		/// </summary>
		EPPI_DEFAULT = 1,
		/// <summary>
		/// Keep the stored value and clear the axis flag, so moves and init methods skip that axis.
		/// </summary>
		EPPI_OMITTED = 2,
	}
}
