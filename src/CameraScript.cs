/*
 * Moves the stage camera each frame while the status is E_STAGE. It eases the position toward a
 * target, snaps rotation to its target, and pushes the target when the cursor nears a screen edge.
 * Holding button 3 with the cross key changes height and tilt. SetCameraTarget(Mas) shifts the
 * target by the gap between that Mas and the world point at the centre of the view. IsMoveEnd lets
 * callers wait for the camera to settle.
 */
using System;
using UnityEngine;
using AssemblyCSharp;

public class CameraScript : MonoBehaviour {
	/// <summary>
	/// Depth used when projecting screen points and the height kept above the target Mas;
	/// MoveKyoriY keeps it within 15 to 40.
	/// </summary>
	public int CameraKyoriY = 30;
	private Transform cameraTransform;
	private Vector3 m_posTarget;
	private float cameraSpeed;
	private Vector3 cameraRotate;
	private Vector3 cameraRotateTarget;
	private float dwRotateMin = 0.333f;
	private float dwRotateMax = 2f;
	/// <summary>
	/// Negated cosine and sine of the camera yaw, recomputed only when the rotation changes.
	/// </summary>
	public double CosCamera;
	public double SinCamera;
	/// <summary>
	/// Last Mas aimed at, so SetCameraCenter can re-aim at it.
	/// </summary>
	private Mas setTargetMas = null;

	private Vector3 cameraPosTarget{
		get {
			return this.m_posTarget;
		}
		set {
			this.m_posTarget = value;
		}
	}

	/// <summary>
	/// Terrain base height of the loaded stage; 0 when no stage data exists.
	/// </summary>
	public static float BaseCameraY {
		get {
			if(GameStartScript.GStageScript != null && GameStartScript.GStageScript.GetStageData () != null){
				return Mas.baseTerrainHeight (GameStartScript.GStageScript.GetStageData ().m_dwStage);
			}
			return 0;
		}
	}

	// Use this for initialization
	void Start () {
		cameraTransform = transform;
		cameraPosTarget = cameraTransform.position;
		// Initial look direction (0, -2, 1): twice as much down as forward.
		cameraRotate = -(Vector3.up * 2f) + Vector3.forward;
		cameraRotateTarget = cameraRotate;
	}

	protected void SetSinCos(){
		CosCamera = -Math.Cos (cameraTransform.eulerAngles.y * (Math.PI / 180));
		SinCamera = -Math.Sin (cameraTransform.eulerAngles.y * (Math.PI / 180));
	}

	// Update is called once per frame
	void Update () {
		if(GameStartScript.GD.EStatus == E_Status.E_STAGE){
			// Camera speed follows the cursor speed.
			cameraSpeed = CursorScript.CursorSpeed * 0.19f;
			if ((cameraTransform.position != this.cameraPosTarget)) {
				Vector3 cameraNowPosition = cameraTransform.position;
				this.MoveCameraPosition (ref cameraNowPosition, this.cameraPosTarget);
				cameraTransform.position = cameraNowPosition;
			}
			if ((cameraRotate != cameraRotateTarget)) {
				// Rotation is not eased; it jumps to the target in one frame.
				cameraRotate= cameraRotateTarget;
				cameraTransform.rotation = Quaternion.LookRotation (cameraRotate);
				SetSinCos();
			}
			if (CursorScript.IsCursorMove) {
				MoveCameraByCursor ();
			}
			MoveKyoriY ();
		}
	}
	
	/// <summary>
	/// Exact equality is reachable because MoveCameraPosition snaps onto the target once it is
	/// close.
	/// </summary>
	public bool IsMoveEnd(){
		return (this.cameraTransform.position == this.cameraPosTarget) && cameraRotate == cameraRotateTarget;
	}
	
	public void SetToTargetDirectly(){
		Vector3 tmpVec = cameraPosTarget;
		if (tmpVec.x.ToString () != "NaN") {
			this.cameraTransform.position = this.cameraPosTarget;
			cameraRotate = this.cameraPosTarget;
		}
	}

	private void MoveCameraByCursor ()
	{
		if(!InputKey.IsButton2)
		{
			bool flag = false;
			float x = 0f;
			float y = 0f;
			float CAMERA_CURSOR_SPEED1 = 2.5f;
			
			Vector3 v = base.camera.WorldToScreenPoint (CursorScript.Postion);
			 
			// World offset from the camera to the cursor on x and z.
			float kabe_x = -base.transform.position.x + CursorScript.Postion.x;
			float kabe_y = -base.transform.position.z + CursorScript.Postion.z;
					
			// 画面とカーソルの壁の座標の組み合わせを見て、置換する
			if (Math.Abs(kabe_x) > 15 &&
			    (Math.Abs(v.x) > 200.0) &&
			    kabe_x * v.x < 0
			){
				v.x *= -1.0f;
			}
			if (Math.Abs(kabe_y) > 10 &&
			    (Math.Abs(v.y) > 200.0) &&
			    kabe_y * v.y < 0
			){
				v.y *= -1.0f;
			}
			
			
			float tmpX = v.x;
			// NumUpF with a step of 0 keeps the point on screen.
			CommonFunctions.NumUpF (ref tmpX, 0, 0, Screen.width);
			float tmpY = v.y;
			CommonFunctions.NumUpF (ref tmpY, 0, 0, Screen.height);
			v.x = tmpX;
			v.y = tmpY;
			
			// Margins are 375 px at the sides, 250 at the bottom and 425 at the top, and the push
			// grows with depth into the margin. Example: v.x 125 gives x = -2.5 * 250 / 250 =
			// -2.5, a target 2.5 Mas to the left.
			if (v.x < 375f) {
				x = (float)-CAMERA_CURSOR_SPEED1 * Math.Abs (v.x - 375f) / 250f;
				flag = true;
			}
			if (v.x > (Screen.width - 375)) {
				x = (float)CAMERA_CURSOR_SPEED1 * Math.Abs (v.x - (Screen.width - 375)) / 250f;
				flag = true;
			}

			if (v.y < 250f) {
				y = (float)-CAMERA_CURSOR_SPEED1 * Math.Abs (v.y - 250f) / 200f;
				flag = true;
			}
			if (v.y > ((Screen.height - 425))) {
				y = (float)CAMERA_CURSOR_SPEED1 * Math.Abs (v.y - (Screen.height - 425)) / 200f;
				flag = true;
			}

			// The push is in Mas units, kept inside the map's natural bounds, and applied only
			// when a margin was entered.
			float tmpTargetX = cameraTransform.position.x + (Map.MasSize * x);
			float tmpTargetZ = cameraTransform.position.z + (Map.MasSize * y);
			CommonFunctions.NumUpF(ref tmpTargetX, 0, 0, StageScript.MapData.NaturalMaxX);
			CommonFunctions.NumUpF(ref tmpTargetZ, 0, 0, StageScript.MapData.NaturalMaxY);

			if (flag) {
				this.cameraPosTarget = new Vector3(tmpTargetX, cameraTransform.position.y, tmpTargetZ);
			}
		}

	}
	
	private void CheckTargetPos () {
		if (this.cameraPosTarget.x > StageScript.MapData.NaturalMaxX){
			m_posTarget.x = StageScript.MapData.NaturalMaxX;
		}
		else if (this.cameraPosTarget.x < 0){
			m_posTarget.x = 0;
		}

		if (this.cameraPosTarget.z > StageScript.MapData.NaturalMaxY){
			m_posTarget.z = StageScript.MapData.NaturalMaxY - 50;
		}
		else if (this.cameraPosTarget.z < 0){
			m_posTarget.z = 0;
		}
	}

	/// <summary>
	/// Each call covers cameraSpeed of the remaining gap, with timer at least 1 so it never
	/// overshoots, and snaps when the gap is under 0.05 * cameraSpeed. Example: speed 0.2 gives
	/// timer 5, so 1/5 of the gap per frame.
	/// </summary>
	private bool MoveCameraPosition (ref Vector3 motoVec, Vector3 targetVec)
	{
		Vector3 move = targetVec - motoVec;
		float timer = 1f / cameraSpeed;
		if (timer < 1f) {
			timer = 1f;
		}
		Vector3 dist = move / timer;
		motoVec += dist;
		if (move.magnitude < 0.05f * cameraSpeed) {
			motoVec = targetVec;
			return true;
		}
		return false;
	}

	public void SetCameraTarget (Mas mas)
	{
		this.setTargetMas = mas;
		SetCameraTarget (mas.m_x, mas.m_y);
	}
	/// <summary>
	/// Moves the target by the vector from the current view centre to the Mas' world point,
	/// including the height difference. Example: centre (10, _, 10) and Mas (14, _, 12) shift it by
	/// (4, dy, 2).
	/// </summary>
	protected void SetCameraTarget (int masX, int masY)
	{
		Vector3 targetPosition = Vector3.zero;
		CommonFunctions.SetPositon (ref targetPosition, new Mas (masX, masY));
		targetPosition.y = CommonFunctions.GetMasHeight (targetPosition);
		Vector3 nowPos = this.GetCenterPoint ();
		Vector3 dist = targetPosition - nowPos;
		this.cameraPosTarget = this.cameraTransform.position + dist;

	}

	/// <summary>
	/// Re-aims at the remembered Mas and reports true when the new target is within 1 unit of the
	/// old one, or when no Mas is remembered.
	/// </summary>
	public bool  SetCameraCenter ()
	{
		Vector3 tmpVec = cameraPosTarget;
		if (this.setTargetMas != null && this.setTargetMas != null) {
			this.SetCameraTarget (this.setTargetMas);
			Vector3 tmpVec2 = cameraPosTarget;
			double dist = Vector3.Distance (tmpVec, tmpVec2);
			return dist < 1f;
		}
		return true;
	}

	/// <summary>
	/// Line z = a1 * x + b1 through two points in the xz plane, with b1 averaged from both points.
	/// </summary>
	protected void GetOutChokusen (out float a1, out float b1, Vector3 v1, Vector3 v2)
	{
		a1 = (v1.z - v2.z) / (v1.x - v2.x);
		b1 = (v1.z + v2.z - (v1.x + v2.x) * a1) / 2;
	}
	
	protected void GetOutKouten (out float x, out float y, float a1, float a2, float b1, float b2)
	{
		x = -(b1 - b2) / (a1 - a2);
		y = a1 * x + b1;
	}

	/// <summary>
	/// Projects the four screen corners onto the ground and intersects the two diagonals, giving
	/// the world point at the centre of the view.
	/// </summary>
	public Vector3 GetCenterPoint ()
	{
		
		Vector3 r_lefttop = GetWorldPointFromNaitiveXY (0, 0);
		Vector3 r_leftbottom = GetWorldPointFromNaitiveXY (0, Screen.height);
		Vector3 r_rightbottom = GetWorldPointFromNaitiveXY (Screen.width, Screen.height);
		Vector3 r_righttop = GetWorldPointFromNaitiveXY (Screen.width, 0);
		float a1;
		float b1;
		GetOutChokusen (out a1, out b1, r_leftbottom, r_righttop);
		float a2;
		float b2;
		GetOutChokusen (out a2, out b2, r_lefttop, r_rightbottom);
		float x;
		float y;
		GetOutKouten (out x, out y, a1, a2, b1, b2);
		Vector3 retPos = new Vector3 (x, 0, y);
		retPos.y = CommonFunctions.GetMasHeight (retPos);
		return retPos;
		 
	}
	
	/// <summary>
	/// Unprojects at CameraKyoriY in front of the camera, then replaces y with the ground height
	/// there.
	/// </summary>
	public Vector3 GetWorldPointFromNaitiveXY (float x, float y)
	{
		Vector3 win_pos = new Vector3 (x, y, (float)CameraKyoriY);
		win_pos = Camera.mainCamera.ScreenToWorldPoint (win_pos);
		win_pos.y = CommonFunctions.GetMasHeight (win_pos);
		return win_pos;
	}

	/// <summary>
	/// Mas under the camera's position target, not under the view centre; callers check it for
	/// null.
	/// </summary>
	public Mas CameraMasTarget {
		get {
			return CommonFunctions.GetMas (this.cameraPosTarget);
		}
	}
	/// <summary>
	/// With button 3 and the cross key, down or up steps CameraKyoriY by 2 within 15 to 40 and
	/// re-levels the target height. Right or left steps the tilt target by 0.025 within 0.333 to 2.
	/// Otherwise, outside E_TURNSTART, a target height beyond BaseCameraY + 15 to + 40 is reset.
	/// Example: base 5 and y 50 is reset to MasHeight + CameraKyoriY.
	/// </summary>
	protected void MoveKyoriY ()
	{
		if (InputKey.IsButton3 && InputKey.IsJuujiKey) {
			if (InputKey.IsDown) {
				CommonFunctions.NumUp (ref CameraKyoriY, 2, 15, 40);

				if(CameraMasTarget != null){
					this.m_posTarget.y = CameraMasTarget.MasHeight + this.CameraKyoriY;
				}
			}else if (InputKey.IsUp) {
				CommonFunctions.NumUp (ref CameraKyoriY, -2, 15, 40);
				
				if(CameraMasTarget != null){
					this.m_posTarget.y = CameraMasTarget.MasHeight + this.CameraKyoriY;
				}
			}else if (InputKey.IsRight) {
				float co = 0.025f;
				float tmpF = this.cameraRotateTarget.z;
				CommonFunctions.NumUpF (ref tmpF, co, Vector3.forward.z * this.dwRotateMin, Vector3.forward.z * this.dwRotateMax);
				this.cameraRotateTarget.z = tmpF;
			} else if (InputKey.IsLeft) {
				float co = -0.025f;
				float tmpF = this.cameraRotateTarget.z;
				CommonFunctions.NumUpF (ref tmpF, co, Vector3.forward.z * this.dwRotateMin, Vector3.forward.z * this.dwRotateMax);
				this.cameraRotateTarget.z = tmpF;
			}
		} else {
			if(StageScript.ENormalState != E_NormalState.E_TURNSTART){
				if(this.cameraPosTarget.y < CameraScript.BaseCameraY + 15 ||
				   this.cameraPosTarget.y > CameraScript.BaseCameraY + 40
				   ){
					if((StageScript.MapData != null && StageScript.MapData.MapTerrain != null) && CameraMasTarget != null){
						this.m_posTarget.y = CameraMasTarget.MasHeight + this.CameraKyoriY;
					}
				}
			}
		}
	}
}
