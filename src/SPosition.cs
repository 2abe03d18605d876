using UnityEngine;

public struct SPosition
{
//state values
		public int    movecommand;//コマンドが開始 new start command	

// continuous parameters
			public float rx;
			public float ry;
			public float rz;
			public float t;
			public float r;
			public float x;
			public float y;
			public float z;
			public float vangle;

// discrete parameters
			public int    transition;
			public bool    status;
}
