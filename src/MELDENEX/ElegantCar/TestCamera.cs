using UnityEngine;
using DG.Tweening;

namespace MELDENEX.ElegantCar{
	/// <summary>
	/// Editor helper that builds a road section from a string of piece letters, laying pieces end
	/// to end along Z.
	/// </summary>
	public class TestCamera : MonoBehaviour {
		public GameObject car;
		public GameObject ground;
		public GameObject section;
		public int num;
		public Vector3 speedZ = new Vector3(0,0,25);
		public GameObject APre;
		public GameObject BPre;
		public GameObject CPre;
		public GameObject DPre;
		public GameObject EPre;
		public GameObject FPre;
		public GameObject GPre;
		public GameObject HPre;
		public string secStr;

        // Use this for initialization
        void Start() {
		}
        
        // Update is called once per frame
        void Update() {
		}

		[ContextMenu("ShowVers")]
		public void Test1(){			
			// Each space-separated token becomes its own section object.
			var sections = secStr.Split(' ');
			foreach(var s in sections){
				Test (s);
			}
		}

		public void Test(string secStr){
			float length = 0;
			var g = Instantiate(section);
			g.name="Section_"+num++;
			g.tag="Ground";
			var chars = secStr.ToCharArray();
			var cars = secStr.Split('|');
			// Unknown letters, including '|', are skipped and add no length.
			for(int i = 0; i < chars.Length; i ++){
				switch(chars[i]){
					case 'A':{
						var gameObject1 = Instantiate(APre);
						gameObject1.name="A_"+i;
						gameObject1.transform.SetParent(g.transform,false);
						gameObject1.transform.localPosition = new Vector3(0,0,length);
						// Each prefab needs a SingleGround component; its length moves the next
						// piece forward.
						length += gameObject1.GetComponent<SingleGround>().length;
					}
					break;
					case 'B':{
						var gameObject1 = Instantiate(BPre);
						gameObject1.name="B_"+i;
						gameObject1.transform.SetParent(g.transform,false);
						gameObject1.transform.localPosition = new Vector3(0,0,length);
						length += gameObject1.GetComponent<SingleGround>().length;
					}
					break;
					case 'C':{
						var gameObject1 = Instantiate(CPre);
						gameObject1.name="C_"+i;
						gameObject1.transform.SetParent(g.transform,false);
						gameObject1.transform.localPosition = new Vector3(0,0,length);
						length += gameObject1.GetComponent<SingleGround>().length;
					}
					break;
					case 'D':{
						var gameObject1 = Instantiate(DPre);
						gameObject1.name="D_"+i;
						gameObject1.transform.SetParent(g.transform,false);
						gameObject1.transform.localPosition = new Vector3(0,0,length);
						length += gameObject1.GetComponent<SingleGround>().length;
					}
					break;
					case 'E':{
						var gameObject1 = Instantiate(EPre);
						gameObject1.name="E_"+i;
						gameObject1.transform.SetParent(g.transform,false);
						gameObject1.transform.localPosition = new Vector3(0,0,length);
						length += gameObject1.GetComponent<SingleGround>().length;
					}
					break;
					case 'F':{
						var gameObject1 = Instantiate(FPre);
						gameObject1.name="F_"+i;
						gameObject1.transform.SetParent(g.transform,false);
						gameObject1.transform.localPosition = new Vector3(0,0,length);
						length += gameObject1.GetComponent<SingleGround>().length;
					}
					break;
					case 'G':{
						var gameObject1 = makeGameObj(GPre, i, length, g.transform, "G");
						length += gameObject1.GetComponent<SingleGround>().length;
						
					}
					break;
					case 'H':{
						var gameObject1 = makeGameObj(HPre, i, length, g.transform, "H");
						length += gameObject1.GetComponent<SingleGround>().length;
					}
					break;
					default:
					break;
				}
			}
			// The collider spans the whole length, 12 wide and 2 deep, and sits just under the
			// surface. For example, length 40 gives size (12,2,40) and center (0,-1,20).
			g.GetComponent<GroundData>().sectionLength = length;
			g.GetComponent<BoxCollider>().size = new Vector3(12,2, length);
			g.GetComponent<BoxCollider>().center = new Vector3(0, -1, length / 2);
		}

		/// <summary>
		/// Unlike the A–F cases, the name has no underscore, such as "G3".
		/// </summary>
		GameObject makeGameObj(GameObject gameObject, int i, float length, Transform go, string h){
			var gameObject1 = Instantiate(gameObject);
			gameObject1.name= h + i.ToString();
			gameObject1.transform.SetParent(go,false);
			gameObject1.transform.localPosition = new Vector3(0,0,length);
			return gameObject1;
		}
	}
}
