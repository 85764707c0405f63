/*
 * Lets a player place, rotate, scale, flip, recolor and remove decals at runtime on a fixed set of
 * meshes. One projector at a time, held in Defult_Projector, is the active one: UI callbacks
 * change its transform or properties, then UpdateProjector rebuilds its decal geometry. Two
 * parallel lists record which projectors are in the decals mesh, so an old copy can be dropped
 * before a projector is added again. While xmx is set, Update rebuilds the active projector every
 * frame. Outside edit mode, it also moves that projector to where the mouse ray hits an object
 * tagged "DestroyAI".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ch.sycoforge.Decal;
using UnityEngine.UI;
using Rewired;

namespace Dalbedor.DecalSystem.Example
{
    public class RuntimeDecalsUpdater : MonoBehaviour
    {
        public Transform Com;
        public Text MoveText;
		public Text ScaleText ;
        #region Skin
        /// <summary>
        /// Makes InitializeIfNeeded run once; UpdateProjector uses the mesh and cutter without
        /// checking that they exist.
        /// </summary>
        private bool m_IsInitialized;
        private DS_Decals m_Decals;
        private Material DecalInstanceMat;

        [SerializeField]
        public MeshFilter[] m_AffectedMeshFilters;

        /// <summary>
        /// Parallel to m_UsedWrappedDecalProjectors: index i in both lists is the same projector,
        /// so both lists are always added to and removed from together.
        /// </summary>
        private List<DS_DecalProjector> m_UsedDecalProjectors = new List<DS_DecalProjector>();
        private List<WrappedDecalProjector> m_UsedWrappedDecalProjectors = new List<WrappedDecalProjector>();
        private DecalsMesh m_DecalsMesh;
        private DecalsMeshCutter m_DecalsMeshCutter;
        #endregion
        #region Projectors
        private Vector3 TempScale;

        [HideInInspector] public HSVPicker decalPicker;
        /// <summary>
        /// Must hold at least one projector, because Awake reads index 0.
        /// </summary>
        public DS_DecalProjector[] a_Projector;
        public DS_DecalProjector Defult_Projector;
        #endregion
        #region Rotation slider
        private float TempValue;
        /// <summary>
        /// Rotation offset in degrees that Update applies while the projector follows the cursor.
        /// </summary>
        private float TempValueSecond;
        private float valueSlider;
        /// <summary>
        /// Set once StartRoot is captured for a slider drag; cleared whenever the cursor moves the
        /// projector, so the next drag starts from the new orientation.
        /// </summary>
        private bool isinet;
        #endregion 
        private int decalUv;
		public bool xmx = true ;
        #region Edit mode
        /// <summary>
        /// While true, Update stops moving the projector to the cursor but still rebuilds it.
        /// </summary>
        private bool EnableEditMood ;
        private int removedProjectorIndex ;
              
				#endregion
				#region Rotation base
        private Quaternion StartRoot ;
				private Quaternion TempRotationzx ;
        #endregion
        /// <summary>
        /// Finds DS_Decals on this object and builds every child projector into the mesh. Each
        /// failure is logged and skipped, so one bad projector does not stop the rest.
        /// </summary>
        private void InitializeIfNeeded()
        {
            if (!m_IsInitialized)
            {
                m_IsInitialized = true;
                m_Decals = GetComponent<DS_Decals>();
                m_DecalsMesh = new DecalsMesh(m_Decals);
                m_DecalsMeshCutter = new DecalsMeshCutter();
                DS_DecalProjector[] projectors = GetComponentsInChildren<DS_DecalProjector>();
                foreach(DS_DecalProjector projector in projectors)
                    try
                    {
						UpdateProjector(projector);
			            }catch(System.Exception e)
						{
							Debug.Log("ex" + e.Message);
						}
            }
        }
				public void Updatexxx(){
					UpdateProjector(Defult_Projector);}
				public void addProjector(){
        }

        /// <summary>
        /// After initialization, makes the first projector active, turns placement off and removes
        /// each listed projector's geometry, so the scene starts without those decals.
        /// </summary>
        private void Awake()
        {
            InitializeIfNeeded();
			Defult_Projector=a_Projector[0];
			FinishDecal();
			foreach(DS_DecalProjector Projectors in a_Projector)
			{
				RemoveProjector(Projectors);
			}
        }
			
		/// <summary>
		/// RemoveDecals sets rectangle index 13; selecting such a projector resets it to 0 before
		/// it becomes active.
		/// </summary>
		public void SetProjector(int projet){
			
			if(a_Projector[projet].uv1RectangleIndex == 13){
				a_Projector[projet].uv1RectangleIndex = 0 ;
			}	
			Defult_Projector	= a_Projector[projet];
		}

        /// <summary>
        /// Reads the saved "quality" setting: 3 or missing gives LOD 150, 5 gives 200, and any
        /// other value 150. After a one-second wait, and only in scene "1_gameUi", the picker tints
        /// the active projector and sets glossiness from its sliderR.
        /// </summary>
        private IEnumerator Start()
        {
			if(PlayerPrefs.GetInt("quality",3) == 3){
				m_Decals.CurrentMaterial.shader.maximumLOD = 150;
			}else if(PlayerPrefs.GetInt("quality",3) == 5){
				m_Decals.CurrentMaterial.shader.maximumLOD = 200;
			}
			else
				m_Decals.CurrentMaterial.shader.maximumLOD = 150;
            yield return new WaitForSeconds(1);
            if(Application.loadedLevelName == "1_gameUi"){
			decalPicker.onValueChanged.AddListener(color => {
				// Reads Defult_Projector when the event fires, so it follows whichever projector
				// is active then.
				Defult_Projector.vertexColor = color;
					m_Decals.CurrentMaterial.SetFloat("_Glossiness", decalPicker.sliderR.value);
			});
            
        }
        }
		public void DecalQuality(int quality)
		{
			// Overrides the LOD chosen in Start.
			m_Decals.CurrentMaterial.shader.maximumLOD = quality ;
		}


        private void Update()
        {
			if(xmx) {
				Updatexxx();
                if (!EnableEditMood) {

                    var ray = Camera.main.ScreenPointToRay (Input.mousePosition);
                    RaycastHit hit;

                    if (Physics.Raycast (ray, out hit, Mathf.Infinity) && hit.collider.gameObject.tag == "DestroyAI") {
                        // The projector goes to the hit point, under the cursor.
                        Defult_Projector.transform.position = hit.point;
                        // The base rotation comes from the camera's forward direction and world
                        // up, then is turned by TempValueSecond degrees about up, so earlier
                        // slider rotation survives while the decal follows the cursor.
                        Defult_Projector.transform.rotation = ProjectorRotationUtility.ProjectorRotation (Camera.main.transform.forward, Vector3.up) * Quaternion.AngleAxis (TempValueSecond, Vector3.up);

                        Debug.DrawRay (ray.origin, ray.direction * 1000f, Color.yellow);
                        isinet = false;

                    }
                }
			}
				// Checked every frame, so E toggles placement even while xmx is false.
				if (Input.GetKeyDown(KeyCode.E))
				{
					xmx = !xmx ;
				}
        }
		/// <summary>
		/// Rotation is StartRoot turned by value minus TempValueSecond. Example: with offset 30
		/// already in StartRoot, slider 30 leaves it unchanged and slider 75 adds 45 degrees.
		/// </summary>
		public void RotateDecals(float value ){
			if(!isinet)
			{
				InetRotation();
			}
            TempValue = value;
			Defult_Projector.transform.rotation = StartRoot * Quaternion.AngleAxis((value) - TempValueSecond, Vector3.up);
            Debug.Log (TempValueSecond);

            UpdateProjector(Defult_Projector);

        }
        /// <summary>
        /// Folds the last slider value into the offset: TempValue 75 and offset 30 give 105, then
        /// 105 - 30 = 75, so TempValueSecond ends equal to TempValue.
        /// </summary>
        public void EnableMove( ) {
             xmx = true;
            valueSlider = TempValue + TempValueSecond;
            TempValueSecond = valueSlider - TempValueSecond;
            valueSlider = 0;
            Debug.Log(TempValueSecond);
        }
		public void InetRotation() {

            StartRoot = Defult_Projector.transform.rotation;
            isinet = true ;
        }


        /// <summary>
        /// Drops the geometry, then re-adds the projector with rectangle 13, so it stays tracked in
        /// both lists.
        /// </summary>
        public void RemoveDecals(int value)
        {
			removedProjectorIndex = value;
		RemoveProjector(a_Projector [value]);
				a_Projector [value].uv1RectangleIndex = 13;
				UpdateProjector(a_Projector [value]);
    }
	public void ScaleWidth(float value){
		Defult_Projector.gameObject.transform.localScale = new Vector3 (value, Defult_Projector.gameObject.transform.localScale.y, Defult_Projector.gameObject.transform.localScale.z);
	}
	public void ScaleHight(float value){
		// Despite the name, this sets the z scale; y is left alone.
		Defult_Projector.gameObject.transform.localScale = new Vector3 (Defult_Projector.gameObject.transform.localScale.x, Defult_Projector.gameObject.transform.localScale.y, value);
	}
		/// <summary>
		/// Nudges x and z scale by the joystick axes divided by 500 (a full axis adds 0.002 per
		/// call), each clamped to -5..5. No rebuild happens here; Update's per-frame rebuild shows
		/// the change while xmx is set.
		/// </summary>
		public void ScaleHightxmx(){
			Defult_Projector.gameObject.transform.localScale = new Vector3 (Mathf.Clamp(Defult_Projector.gameObject.transform.localScale.x + ETCInput.GetAxis("Horizontalxmx")/500, -5, 5),
				Defult_Projector.gameObject.transform.localScale.y,
				Mathf.Clamp(Defult_Projector.gameObject.transform.localScale.z+ ETCInput.GetAxis("Verticalxmx")/500, -5, 5));
		}
          public void StopScale()
	        {
            // Edit mode ends one second later, not at once.
            StartCoroutine(WaitScale());
	        }
            private IEnumerator WaitScale()
            {
                yield return new WaitForSeconds(1);
                EnableEditMood = false;
                
            }
          public void ScaleStart()
        {
            EnableEditMood = true ;
            xmx = true;
        }
		public void FinishDecal(){
            EnableEditMood = false;
            xmx = false;
        }
                public void editMode()  { 
		EnableEditMood = true ;
        xmx = false;
        }
        public void StopEditMode(){
		EnableEditMood = false ;
        }
        /// <summary>
        /// Each call toggles the sign of x scale (zero stays zero) and rebuilds immediately.
        /// </summary>
        public void FlipDecalX()
        {
            if (Defult_Projector.gameObject.transform.transform.localScale.x < 0)
            {
                Defult_Projector.gameObject.transform.transform.localScale = new Vector3(Mathf.Abs(Defult_Projector.gameObject.transform.transform.localScale.x), Defult_Projector.gameObject.transform.transform.localScale.y, Defult_Projector.gameObject.transform.transform.localScale.z);
                UpdateProjector(Defult_Projector);
            }
            else
            {
                Defult_Projector.gameObject.transform.transform.localScale = new Vector3(-Defult_Projector.gameObject.transform.transform.localScale.x, Defult_Projector.gameObject.transform.transform.localScale.y, Defult_Projector.gameObject.transform.transform.localScale.z);
                UpdateProjector(Defult_Projector);
            }
        }
        public void FlipDecalY()
        {
            if (Defult_Projector.gameObject.transform.transform.localScale.y < 0)
            {
                Defult_Projector.gameObject.transform.transform.localScale = new Vector3(Defult_Projector.gameObject.transform.transform.localScale.x, Defult_Projector.gameObject.transform.transform.localScale.y, Mathf.Abs(Defult_Projector.gameObject.transform.transform.localScale.z));
                UpdateProjector(Defult_Projector);
            }
            else
            {
                Defult_Projector.gameObject.transform.transform.localScale = new Vector3(Defult_Projector.gameObject.transform.transform.localScale.x, Defult_Projector.gameObject.transform.transform.localScale.y, -Defult_Projector.gameObject.transform.transform.localScale.z);
                UpdateProjector(Defult_Projector);
            }
        }
        public void EditDecal(){
        EnableEditMood = false;
        xmx  = true;
        }
		/// <summary>
		/// Toggles scale editing and mirrors the new state in ScaleText.
		/// </summary>
		public void EditMood(){
            EnableEditMood = !EnableEditMood;
			if(EnableEditMood){
				ScaleText.text = "Scale ON" ;
            }else{
				ScaleText.text = "Scale OF" ;
            }
        }	
		public void ChaneDecalImage(int decalTx){
				Defult_Projector.uv1RectangleIndex = decalTx ;
        UpdateProjector(Defult_Projector);
        }
		
		/// <summary>
		/// No rebuild here; the color appears at the next UpdateProjector.
		/// </summary>
		public void SetColor(Color colo){
			Defult_Projector.vertexColor = colo ;

		}
		public void enableDeacals(){

		xmx = !xmx;
        }

        /// <summary>
        /// Pushes the meshes straight away, so the removal is visible without a rebuild.
        /// </summary>
        public void RemoveProjector(DS_DecalProjector projector)
        {
			InitializeIfNeeded();
			RemoveProjectorInternal(projector);
			m_Decals.UpdateDecalsMeshes(m_DecalsMesh);
        }
		/// <summary>
		/// Rebuilds one projector: removes any earlier copy, tracks and adds a fresh wrapper, feeds
		/// every affected mesh with its world/local matrices, cuts, then pushes the result. Calling
		/// it twice in a row leaves a single copy.
		/// </summary>
		public void UpdateProjector(DS_DecalProjector projector)
			{
				
				RemoveProjectorInternal(projector);
				
				WrappedDecalProjector decalProjector = new WrappedDecalProjector(projector);
				m_UsedDecalProjectors.Add(projector);
				m_UsedWrappedDecalProjectors.Add(decalProjector);

				m_DecalsMesh.AddProjector(decalProjector);

				// Every affected mesh is added on each rebuild, so the cost grows with
				// m_AffectedMeshFilters.
				foreach(MeshFilter meshFilter in m_AffectedMeshFilters) {
					Mesh sharedMesh = meshFilter.sharedMesh;
					Transform meshFilterTransform = meshFilter.transform;
					Matrix4x4 transformMatrix = meshFilterTransform.worldToLocalMatrix;
					Matrix4x4 inverseTransformMatrix = meshFilterTransform.localToWorldMatrix;
					
					m_DecalsMesh.Add(sharedMesh, transformMatrix, inverseTransformMatrix);
				}
				
		m_DecalsMeshCutter.CutDecalsPlanes(m_DecalsMesh);
						
				m_DecalsMesh.OffsetActiveProjectorVertices();
				
				m_Decals.UpdateDecalsMeshes(m_DecalsMesh) ;


            }
		        /// <summary>
		        /// Does nothing for an untracked projector. The index found in the first list
		        /// locates the matching wrapper in the second list.
		        /// </summary>
		        private void RemoveProjectorInternal(DS_DecalProjector projector)
        {
			if(m_UsedDecalProjectors.Contains(projector))
			{
				int projectorIndex = m_UsedDecalProjectors.IndexOf(projector);
				WrappedDecalProjector decalProjector = m_UsedWrappedDecalProjectors[projectorIndex];
				
				m_DecalsMesh.RemoveProjector(decalProjector);
				m_UsedDecalProjectors.RemoveAt(projectorIndex);
				m_UsedWrappedDecalProjectors.RemoveAt(projectorIndex);
			}
        }

    }
}
