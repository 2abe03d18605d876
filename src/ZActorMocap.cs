/*
 * Loads BVH motion-capture text into named motion records and samples them for playback. Openmocap
 * finds a motion by name or creates its record with makeMocapID, which sizes frame storage from
 * the file's Frames: line. addData then parses the hierarchy into the shared bvhjoint table, maps
 * known joint names to E_NODE slots and fills each frame in place. getMotiondata blends two
 * neighbouring frames for a time inside a from–to frame range, and getTotaltime gives that range's
 * length in seconds. Motion ids are indices into mocapdb and hold only until deleteAllMocap clears
 * the list.
 */
using UnityEngine;
using System;
using System.IO;
using System.Globalization;
using System.Collections;

/// <summary>
/// モーションキャプチャのデータ
/// </summary>
public class mocapDb {
	/// <summary>
	/// Key matched by getMocapID; with duplicate names the earliest record wins.
	/// </summary>
	public 	string 	mocapname;					// mocap name
	public 	int		m_NumberOfNode;				// ノードの数
	public 	int		m_FrameCount;				// モーションのフレーム数
	public 	float		m_FrameTime;				// モーションのフレーム時間
	/// <summary>
	/// Indexed as [frame].node[E_NODE value]; makeMocapID sets the length from the Frames: count
	/// and gives each frame 50 nodes.
	/// </summary>
	public 	ManData[]	m_pData;					// モーションデータの配列
}

/// <summary>
/// Z actor mocap.ZActorMocap,ZMocap.csを入れ替えた　ここにキャラクターのモーションを貯める
/// </summary>
public class ZActorMocap : MonoBehaviour {
	
	// キャラクター毎のデータ

	/// <summary>
	/// The mocapdb.
	/// </summary>
	public ArrayList mocapdb;		// モーションキャプチャーのデータ
	
	/// <summary>
	/// The number mocap.
	/// </summary>
	private int		numMocap;				// 登録しているモーションキャプチャーの数
	

	
	// キャラクター毎にもっているモーション再生の時間
	private float timer1;				// モーション再生のための時刻

	/// <summary>
	/// Scratch joint table in BVH file order, overwritten by every addData call; initialize must
	/// run first to allocate it.
	/// </summary>
	BvhJoint[]	bvhjoint;


	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		// Initialize
		initialize();
	}
	
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void reset(){
		deleteAllMocap();
		
	}

	/// <summary>
	/// Initialize this instance.初期化します
	/// </summary>
	public void initialize() {
		
		// Ids are positions in this list, so records are only appended or cleared all at once.
		mocapdb = new ArrayList();
		
		// numMocap初期化
		numMocap = 0;
		
		bvhjoint = new BvhJoint[50];
		for(int i=0; i<50; i++) {
			bvhjoint[i].channels = new int[6];
		}

	}
			
	/// <summary>
	/// Deletes all mocap.キャラクターのモーションキャプチャデータを破壊
	/// </summary>
	public void deleteAllMocap() {
		
		// Every id handed out earlier stops being valid here, because ids are list positions.
		mocapdb.Clear();
		numMocap=0;
		
	}


	/// <summary>
	/// モーションキャプチャーファイルをロードする.
	/// </summary>
	/// <returns>The mocap motion つづけるor新規でモーションを登録</returns>
	/// <param name="motion">Motion.モーション名</param>
	/// <param name="filename">Filename.</param>
	public int Openmocap(string motion, string filename) {
		
		int	mocapid;				// モーションＩＤ
		
		// モーションIDを収得する
		mocapid  = getMocapID(motion);
						
		// モーションIDが存在しない場合
		if(mocapid == -1) {
			
			// モーションＩＤを作成する
			mocapid = makeMocapID(motion, filename);
			// No file on disk and no resource: nothing is registered and -1 is returned.
			if(mocapid == -1){
				return -1;	
			}
		}
		
		// モーションファイルを読み込む
		return addData(mocapid, filename);
	}
		
	


	/// <summary>
	/// Gets the mocap i.mocapid取得
	/// </summary>
	/// <returns>The mocap I.</returns>
	/// <param name="tname">Tname.</param>
	public int getMocapID(string tname){
		
		// モーション名で検索する
		for(int i=0; i<numMocap; i++) {
			// The cast is needed because ArrayList stores object.
			if(((mocapDb)mocapdb[i]).mocapname==tname)
				return i;
		}
		// モーション名が存在しない場合
		return -1;		
	}

		
	/// <summary>
	/// Gets the frame count.
	/// </summary>
	/// <returns>The frame count 取得したキャラクターのもつモーションデータのフレーム数</returns>
	/// <param name="id">Identifier.</param>
	public int getFrameCount(int id){
		// id must be a value returned by Openmocap or getMocapID.
		return	((mocapDb)mocapdb[id]).m_FrameCount;
	}
	
/// <summary>
/// Gets the totaltime.指定した範囲のトータルの時間を取得する
/// </summary>
/// <returns>The totaltime.</returns>
/// <param name="id">Identifier.</param>
/// <param name="from">From.始点</param>
/// <param name="to">To.終点</param>
public float getTotaltime(int id, int from, int to) {
		
		int tostart;
		// Start is clamped into 0..frameCount-1.
		if(from<0)
			tostart=0;
		else if(from>=((mocapDb)mocapdb[id]).m_FrameCount -1)
			tostart=((mocapDb)mocapdb[id]).m_FrameCount -1;
		else
			tostart=from;
		
		int toend;
		// A negative end means up to the last frame.
		if(to<0)
			toend=((mocapDb)mocapdb[id]).m_FrameCount -1;
		else if(to>=((mocapDb)mocapdb[id]).m_FrameCount -1)
			toend=((mocapDb)mocapdb[id]).m_FrameCount -1;
		else
			toend=to;

		int	ntoframe;
		// The range is inclusive. With 100 frames at 0.02 s, from=-5 and to=200 clamp to 0..99,
		// giving 100 frames and 2.0 s; from=10 with to=5 counts as 1 frame.
		if(tostart<toend)
			ntoframe=toend-tostart+1;
		else
			ntoframe=1;

		return ntoframe * ((mocapDb)mocapdb[id]).m_FrameTime;
}
		

	/// <summary>
	/// Makes the mocap I.
	/// </summary>
	/// <returns>The mocap I.</returns>
	/// <param name="tname">Tname.</param>
	public int makeMocapID(string tname, string filename) {
		
		mocapDb		mc;							// モーションキャプチャーのデータ
		int			num;						// 作成したモーションＩＤ
		string 		a2;							// 仮テキストワーク
		string		fname;						// ファイル名
		string 		text;						// 読み込んだテキストデータ全部
		string[]		split;						// 仮文字列配列
		int			total_num;					// モーション全体のフレーム数
		
		total_num = 0;							// トータル数
		
		// A file under the project's Resources folder on disk is tried first, then a TextAsset
		// loaded through Resources.
		fname  = Application.dataPath + "/Resources/" + filename;
		if(File.Exists(fname)){
			text = File.ReadAllText(fname);
		}else{
			
			TextAsset textasset = Resources.Load(filename) as TextAsset;
			if(textasset==null){
				return -1;
			}
			
			text = textasset.text;
		}
		
		
		// This pre-scan only needs the frame count, so the first Frames: line ends it.
		split = text.Split('\n');
		
		foreach(string s in split){
			a2 = s;

			
			// "Frames:" is 7 characters long, so Substring(7) leaves the number; int.Parse accepts
			// the surrounding whitespace, including a trailing '\r' left by splitting on '\n'
			// alone.
			if(a2.IndexOf("Frames:")!=-1) {
				a2=a2.Substring(7);
				a2.Trim();
				total_num = int.Parse(a2);
				break;
			}
		}
		
		
		// 新しいポーズを入れる
		mc = new mocapDb();
		
		mc.mocapname			= tname;
		mc.m_NumberOfNode		= 0;
		mc.m_FrameCount		= 0;
		mc.m_FrameTime			= 0;
		
		// Storage is allocated before parsing so addData can write frames in place; with no
		// Frames: line the array is empty.
		mc.m_pData				= new ManData[total_num];
		for(int i=0; i<total_num; i++) {
			mc.m_pData[i].node = new Node[50];
		}
		
		mocapdb.Add(mc);
				
		// The new id equals the record's index, since the record was just appended.
		num=numMocap;

		numMocap++;

		return num;
		
	}
	

	
	/// <summary>
	/// モーション名からＩＤを検索して、モーションファイルを読み込む。モーションＩＤを返す
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="id">Identifier.</param>
	public int addData(int id, string filename) {

		string		fname;
		string 		text;								// 読み込んだテキストデータ全部
		string[]		split, split2;						// 仮文字列配列
		string		str;								// 読み込んだ文字列１行分
		int			i, j, k;
		int			loaddataflag;
		int			cntframe;							// フレーム数
		int 			cntnode;
		int			cntmotion;
		int			bvhnode;
		int			jointnum=0;
		int			kaisou=0;
		float		mscale;							// 脚の長さによるスケール
		
		mscale = 39.54f;
		
		fname = Application.dataPath + "/Resources/" + filename;
		if(File.Exists(fname)){
			text = File.ReadAllText(fname);
		}else{
			
			TextAsset textasset = Resources.Load(filename) as TextAsset;
			if(textasset==null){
				return -1;
			}
			
			text = textasset.text;
		}
		
		// Splitting on both '\n' and '\r' and dropping empty entries yields one entry per
		// non-blank line, whatever the line endings.
		split = text.Split( new char[]{'\n','\r'},StringSplitOptions.RemoveEmptyEntries);
		
		cntframe=0;
		cntnode=0;
		cntmotion=0;
		loaddataflag=0;
		kaisou=0;
		bvhnode=0;
		mscale=0;
		// kaisou is the parser state: 1 reads the hierarchy, 2 maps joint names to nodes, and 3
		// reads the frame count, frame time and frame rows.
		foreach(string s in split){
			
			str = s;
			
			int aa;
			aa=str.IndexOf("HIERARCHY");
			if(aa!=-1){
				kaisou=1;
			}
			
			aa=str.IndexOf("MOTION");
			if(aa!=-1){
				kaisou=2;
			}
			
			if(kaisou==1){
				
				// ROOT and JOINT lines only name the current slot; the name is the token after the
				// keyword.
				aa=str.IndexOf("ROOT");
				if(aa!=-1){
					str=str.Substring(aa);
					str.Trim();
					split2 = str.Split(new char[]{' ','\t'},StringSplitOptions.RemoveEmptyEntries);
					bvhjoint[bvhnode].name=split2[1].Trim();
				}else{
					aa=str.IndexOf("JOINT");
					if(aa!=-1){
						str=str.Substring(aa);
						str.Trim();
						split2 = str.Split(new char[]{' ','\t'},StringSplitOptions.RemoveEmptyEntries);
						bvhjoint[bvhnode].name=split2[1].Trim();
					}else{
						// bvhnode moves on only at CHANNELS, so an OFFSET belongs to the joint
						// named just before it.
						aa=str.IndexOf("OFFSET");
						if(aa!=-1){
							str=str.Substring(aa);
							str.Trim();
							split2 = str.Split(new char[]{' ','\t'},StringSplitOptions.RemoveEmptyEntries);

							bvhjoint[bvhnode].offx=float.Parse(split2[1], CultureInfo.InvariantCulture);
							bvhjoint[bvhnode].offy=float.Parse(split2[2], CultureInfo.InvariantCulture);
							bvhjoint[bvhnode].offz=float.Parse(split2[3], CultureInfo.InvariantCulture);
							
							// mscale adds up the downward Y offsets along the left leg. Offsets of
							// -18, -17 and -3.5 plus -1 at the next OFFSET give 39.5, so a root
							// Xposition of 79 becomes 2.0.
							if(bvhjoint[bvhnode].name=="LeftHip"){
								mscale-=bvhjoint[bvhnode].offy;
							}else if(bvhjoint[bvhnode].name=="LeftKnee"){
								mscale-=bvhjoint[bvhnode].offy;
							}else if(bvhjoint[bvhnode].name=="LeftAnkle"){
								jointnum=1;
								mscale-=bvhjoint[bvhnode].offy;
							}else if(jointnum==1){
								jointnum=0;
								mscale-=bvhjoint[bvhnode].offy;
							}
							
						}else{
							aa=str.IndexOf("CHANNELS");
							if(aa!=-1){
							
								str=str.Substring(aa);
								str.Trim();
								split2 = str.Split(new char[]{' ','\t'},StringSplitOptions.RemoveEmptyEntries);

								// Channel codes: 0 to 2 are X, Y, Z position and 3 to 5 are X, Y,
								// Z rotation, in the order the file lists them.
								bvhjoint[bvhnode].numchannels=int.Parse(split2[1]);
								for(int ij=0; ij<bvhjoint[bvhnode].numchannels; ij++) {
									if(split2[2+ij]=="Xposition"){
										bvhjoint[bvhnode].channels[ij]=0;
									}else if(split2[2+ij]=="Yposition"){
										bvhjoint[bvhnode].channels[ij]=1;
									}else if(split2[2+ij]=="Zposition"){
										bvhjoint[bvhnode].channels[ij]=2;
									}else if(split2[2+ij]=="Xrotation"){
										bvhjoint[bvhnode].channels[ij]=3;
									}else if(split2[2+ij]=="Yrotation"){
										bvhjoint[bvhnode].channels[ij]=4;
									}else if(split2[2+ij]=="Zrotation"){
										bvhjoint[bvhnode].channels[ij]=5;
									}
								}

								// Only joints with CHANNELS take a slot, so bvhnode ends as the
								// number of joints that have columns in each frame row.
								bvhnode++;
							}else{
							}
						}
					}
				}
			}else if(kaisou==2){
				
				// This runs on the MOTION line itself, since kaisou became 2 on that same line.
				cntmotion=bvhnode;
				bvhnode=0;
				
				for(;bvhnode<cntmotion;bvhnode++) {
					
					// Names not in this list keep -1; their columns are still counted later but
					// not stored.
					bvhjoint[bvhnode].inode=-1;
					if(bvhjoint[bvhnode].name=="Hips"){
						bvhjoint[bvhnode].inode=(int)E_NODE.hip;
					}else if(bvhjoint[bvhnode].name=="LeftHip"){
						bvhjoint[bvhnode].inode=(int)E_NODE.lhip;
					}else if(bvhjoint[bvhnode].name=="LeftKnee"){
						bvhjoint[bvhnode].inode=(int)E_NODE.lknee;
					}else if(bvhjoint[bvhnode].name=="LeftAnkle"){
						bvhjoint[bvhnode].inode=(int)E_NODE.lankle;
					}else if(bvhjoint[bvhnode].name=="RightHip"){
						bvhjoint[bvhnode].inode=(int)E_NODE.rhip;
					}else if(bvhjoint[bvhnode].name=="RightKnee"){
						bvhjoint[bvhnode].inode=(int)E_NODE.rknee;
					}else if(bvhjoint[bvhnode].name=="RightAnkle"){
						bvhjoint[bvhnode].inode=(int)E_NODE.rankle;
					}else if(bvhjoint[bvhnode].name=="Chest"){
						bvhjoint[bvhnode].inode=(int)E_NODE.chest;
					}else if(bvhjoint[bvhnode].name=="LeftCollar"){
						bvhjoint[bvhnode].inode=(int)E_NODE.lcollar;
					}else if(bvhjoint[bvhnode].name=="LeftShoulder"){
						bvhjoint[bvhnode].inode=(int)E_NODE.lshoulder;
					}else if(bvhjoint[bvhnode].name=="LeftElbow"){
						bvhjoint[bvhnode].inode=(int)E_NODE.lelbow;
					}else if(bvhjoint[bvhnode].name=="LeftWrist"){
						bvhjoint[bvhnode].inode=(int)E_NODE.lwrist;
					}else if(bvhjoint[bvhnode].name=="RightCollar"){
						bvhjoint[bvhnode].inode=(int)E_NODE.rcollar;
					}else if(bvhjoint[bvhnode].name=="RightShoulder"){
						bvhjoint[bvhnode].inode=(int)E_NODE.rshoulder;
					}else if(bvhjoint[bvhnode].name=="RightElbow"){
						bvhjoint[bvhnode].inode=(int)E_NODE.relbow;
					}else if(bvhjoint[bvhnode].name=="RightWrist"){
						bvhjoint[bvhnode].inode=(int)E_NODE.rwrist;
					}else if(bvhjoint[bvhnode].name=="Neck"){
						bvhjoint[bvhnode].inode=(int)E_NODE.neck;
					}else if(bvhjoint[bvhnode].name=="Head"){
						bvhjoint[bvhnode].inode=(int)E_NODE.head;
					}
				}
				kaisou=3;
				
			}else if(kaisou==3){
	
				aa=str.IndexOf("Frames:");
				if(aa!=-1){
					// Like "Frames:", "Frame Time:" is stripped by its length, 11 characters.
					str=str.Substring(7);
					str.Trim();
					((mocapDb)mocapdb[id]).m_FrameCount=int.Parse(str);
				}else{
					aa=str.IndexOf("Frame Time:");
					if(aa!=-1){
						str=str.Substring(11);
						str.Trim();
						
						((mocapDb)mocapdb[id]).m_FrameTime=float.Parse(str, CultureInfo.InvariantCulture);
						
						// モーションのフレームデータを読み取るフラグを立てる
						loaddataflag=1;
						// Frame rows start on the line after Frame Time and are counted from 0.
						cntframe=0;
					}else{
						
						// モーションのフレームデータを読み取るフラグが立っている
						if(loaddataflag==1) {
							

							// Columns are read in joint order, then channel order. cntnode moves
							// past unmapped joints' columns too, so later columns stay lined up.
							split2 = str.Split(new char[]{' ','\t'},StringSplitOptions.RemoveEmptyEntries);
							
							cntnode=0;
							for(j=0;j<cntmotion; j++){
								i=bvhjoint[j].inode;
								
								for(k=0; k<bvhjoint[j].numchannels; k++) {
									if(i!=-1){
										// Positions are divided by mscale to scale them by the leg
										// length; rotations are kept as read.
										if(bvhjoint[j].channels[k]==0){
											((mocapDb)mocapdb[id]).m_pData[cntframe].node[i].mx=float.Parse(split2[cntnode], CultureInfo.InvariantCulture)/mscale;
										}else if(bvhjoint[j].channels[k]==1){
											((mocapDb)mocapdb[id]).m_pData[cntframe].node[i].my=float.Parse(split2[cntnode], CultureInfo.InvariantCulture)/mscale;
										}else if(bvhjoint[j].channels[k]==2){
											((mocapDb)mocapdb[id]).m_pData[cntframe].node[i].mz=float.Parse(split2[cntnode], CultureInfo.InvariantCulture)/mscale;
										}else if(bvhjoint[j].channels[k]==3){
											((mocapDb)mocapdb[id]).m_pData[cntframe].node[i].rx=float.Parse(split2[cntnode], CultureInfo.InvariantCulture);
										}else if(bvhjoint[j].channels[k]==4){
											((mocapDb)mocapdb[id]).m_pData[cntframe].node[i].ry=float.Parse(split2[cntnode], CultureInfo.InvariantCulture);
										}else if(bvhjoint[j].channels[k]==5){
											((mocapDb)mocapdb[id]).m_pData[cntframe].node[i].rz=float.Parse(split2[cntnode], CultureInfo.InvariantCulture);
										}
									}
									cntnode++;
								}
							}
							
							
							cntframe++;
							// Reading stops after m_FrameCount rows, so any further lines are
							// ignored.
							if(cntframe==((mocapDb)mocapdb[id]).m_FrameCount ) {
								break;
							}
						}
					}
				}
			}
		}
		// 0 is returned once parsing ends, whether or not any frame rows were read.
		return 0;
	}


	/// <summary>
	/// Gets the motiondata.キャラクターのモーションをセットする
	/// </summary>
	/// <returns>The motiondata.</returns>
	/// <param name="id">Identifier.</param>
	/// <param name="mdat">Mdat.</param>
	/// <param name="t">T.時間</param>
	/// <param name="from">From.始点</param>
	/// <param name="to">To.終点</param>
		
		
	public int getMotiondata(int id, ref ManData	mdat, float t, int from, int to, bool ydiff) {
		
		int		previd1;
		int		previd2;
		int		toid;
		float	frameframe;
		float	weight1;
		float	weight2;
		float	weighttemp;
		mocapDb 	mc;						// フレームデータ
		
		mc			= (mocapDb)mocapdb[id];

		// 今のフレーム
		frameframe	= t / mc.m_FrameTime;
		
		// 前のフレーム（補間計算で使う）
		previd1    = (int)frameframe + from;
		
		// 終点のフレーム
		toid		= to;
		
		// The root position at frame 'from' is the origin, so the returned root position is
		// relative to the range start.
		float	ox,oy,oz;
		ox=mc.m_pData[from].node[0].mx;
		oy=mc.m_pData[from].node[0].my;
		oz=mc.m_pData[from].node[0].mz;
		// With a frame time of 0.02, t=0.05 and from=10: frameframe is 2.5, previd1 is 12 and
		// previd2 is 13, each weighted 0.5, while 12 is below to-1.
		if(previd1<toid-1){
			previd2    = previd1 + 1;
		}else{
			// Past the range, the pose is held at frame to-1 with no blending.
			previd1 = toid - 1;
			
			mdat.node[0].mx=mc.m_pData[previd1].node[0].mx-ox;
			mdat.node[0].my=mc.m_pData[previd1].node[0].my-(ydiff ? oy : 0);
			mdat.node[0].mz=mc.m_pData[previd1].node[0].mz-oz;
			mdat.node[0].rx = mc.m_pData[previd1].node[0].rx;
			mdat.node[0].ry = mc.m_pData[previd1].node[0].ry;
			mdat.node[0].rz = mc.m_pData[previd1].node[0].rz;

			// Nodes other than the root take only rotations here.
			for(int i=1; i<(int)E_NODE.last; i++) {
				mdat.node[i].rx = mc.m_pData[previd1].node[i].rx;
				mdat.node[i].ry = mc.m_pData[previd1].node[i].ry;
				mdat.node[i].rz = mc.m_pData[previd1].node[i].rz;
			}
			return	0;
		}
		
		// 前のフレームの重み
		weighttemp = frameframe+from-previd1;

		// 前のフレームの重み
		weight1 = 1.0f-weighttemp;
		
		// 現在のフレームの重み
		weight2 = weighttemp;
		

		// ここで補間計算する
		// 回転の計算
		// 位置の計算
		mdat.node[0].mx = weight1*mc.m_pData[previd1].node[0].mx + weight2*mc.m_pData[previd2].node[0].mx - ox;
		// Root height is made relative only when ydiff is set; otherwise the raw blended height is
		// kept.
		if(!ydiff)
			mdat.node[0].my = weight1*mc.m_pData[previd1].node[0].my + weight2*mc.m_pData[previd2].node[0].my;
		else
			mdat.node[0].my = weight1*mc.m_pData[previd1].node[0].my + weight2*mc.m_pData[previd2].node[0].my - oy;

		mdat.node[0].mz = weight1*mc.m_pData[previd1].node[0].mz + weight2*mc.m_pData[previd2].node[0].mz - oz;
		for(int j=0; j<(int)E_NODE.last; j++) {
		
			float	fx;
			float	fy;
			float	fz;
			
			fx=mc.m_pData[previd1].node[j].rx-mc.m_pData[previd2].node[j].rx;
			fy=mc.m_pData[previd1].node[j].ry-mc.m_pData[previd2].node[j].ry;
			fz=mc.m_pData[previd1].node[j].rz-mc.m_pData[previd2].node[j].rz;
			
			// If any axis differs by more than 179 degrees between the two frames, the angle
			// probably wrapped (179 to -179 would blend to 0), so the whole node takes frame
			// previd1 unblended.
			if(Mathf.Abs(fx)>179.0f || Mathf.Abs(fy)>179.0f || Mathf.Abs(fz)>179.0f){
				mdat.node[j].rx=mc.m_pData[previd1].node[j].rx;
				mdat.node[j].ry=mc.m_pData[previd1].node[j].ry;
				mdat.node[j].rz=mc.m_pData[previd1].node[j].rz;
			}else{
				mdat.node[j].rx = weight1*mc.m_pData[previd1].node[j].rx + weight2*mc.m_pData[previd2].node[j].rx;
				mdat.node[j].ry = weight1*mc.m_pData[previd1].node[j].ry + weight2*mc.m_pData[previd2].node[j].ry;
				mdat.node[j].rz = weight1*mc.m_pData[previd1].node[j].rz + weight2*mc.m_pData[previd2].node[j].rz;
			}
		}
		// 1 means an interpolated pose; 0 means the end of the range was held.
		return	1;
	}

	// Update is called once per frame
	void Update () {
		
	}

}
