/*
 * Editor helper that builds ground sections from a text pattern. Test1 splits secStr on spaces and
 * calls Test for each token. Test instantiates the section prefab and, for each letter A to H,
 * instantiates the matching piece prefab placed end to end along local Z, adding up the
 * SingleGround lengths; any other letter is skipped. The total sets GroundData.sectionLength and
 * sizes the section's BoxCollider.
 */
using UnityEngine;
using DG.Tweening;

namespace MELDENEX.ElegantCar{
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
			// Split(' ') keeps empty tokens when spaces are doubled, and each empty token still
			// produces a section of length 0.
			var sections = secStr.Split(' ');
			foreach(var s in sections){
				Test (s);
			}
		}

		public void Test(string secStr){
			// Running Z offset, so each piece starts where the previous ones end. For example, A
			// of length 10 followed by B of length 6 puts A at z 0 and B at z 10, for a total of
			// 16.
			float length = 0;
			var g = Instantiate(section);
			// num keeps counting across calls, so sections are named Section_0, Section_1 and so
			// on.
			g.name="Section_"+num++;
			g.tag="Ground";
			var chars = secStr.ToCharArray();
			for(int i = 0; i < chars.Length; i ++){
				switch(chars[i]){
					case 'A':{
						var piece = Instantiate(APre);
						piece.name="A_"+i;
						piece.transform.SetParent(g.transform,false);
						piece.transform.localPosition = new Vector3(0,0,length);
						length += piece.GetComponent<SingleGround>().length;
					}
					break;
					case 'B':{
						var piece = Instantiate(BPre);
						piece.name="B_"+i;
						piece.transform.SetParent(g.transform,false);
						piece.transform.localPosition = new Vector3(0,0,length);
						length += piece.GetComponent<SingleGround>().length;
					}
					break;
					case 'C':{
						var piece = Instantiate(CPre);
						piece.name="C_"+i;
						piece.transform.SetParent(g.transform,false);
						piece.transform.localPosition = new Vector3(0,0,length);
						length += piece.GetComponent<SingleGround>().length;
					}
					break;
					case 'D':{
						var piece = Instantiate(DPre);
						piece.name="D_"+i;
						piece.transform.SetParent(g.transform,false);
						piece.transform.localPosition = new Vector3(0,0,length);
						length += piece.GetComponent<SingleGround>().length;
					}
					break;
					case 'E':{
						var piece = Instantiate(EPre);
						piece.name="E_"+i;
						piece.transform.SetParent(g.transform,false);
						piece.transform.localPosition = new Vector3(0,0,length);
						length += piece.GetComponent<SingleGround>().length;
					}
					break;
					case 'F':{
						var piece = Instantiate(FPre);
						piece.name="F_"+i;
						piece.transform.SetParent(g.transform,false);
						piece.transform.localPosition = new Vector3(0,0,length);
						length += piece.GetComponent<SingleGround>().length;
					}
					break;
					case 'G':{
						var piece = makeGameObj(GPre, i, length, g.transform, "G");
						length += piece.GetComponent<SingleGround>().length;
						
					}
					break;
					case 'H':{
						var piece = makeGameObj(HPre, i, length, g.transform, "H");
						length += piece.GetComponent<SingleGround>().length;
					}
					break;
					default:
					break;
				}
			}
			g.GetComponent<GroundData>().sectionLength = length;
			// The box is 12 wide and 2 high, centered at y -1 so that its top is at y 0, and it
			// spans z 0 to length; a length of 16 gives a center z of 8.
			g.GetComponent<BoxCollider>().size = new Vector3(12,2, length);
			g.GetComponent<BoxCollider>().center = new Vector3(0, -1, length / 2);
		}

		/// <summary>
		/// Places the piece the same way as the inline cases and names it with the prefix plus the
		/// index.
		/// </summary>
		GameObject makeGameObj(GameObject prefab, int i, float length, Transform parent, string prefix){
			var piece = Instantiate(prefab);
			piece.name= prefix + i.ToString();
			piece.transform.SetParent(parent,false);
			piece.transform.localPosition = new Vector3(0,0,length);
			return piece;
		}
	}
}
