/*
 * Builds a level's track from its LevelConfig. Section prefabs are chosen by 1-based id from
 * sectionManager and laid out alternately straight ahead along z and turned 90 degrees to run
 * along x, and the track ends with a terminal object. The running ends of the track are kept in
 * length (z) and width (x), exposed as Length and Width. RemoveScene destroys the spawned objects
 * and resets both values, and it needs to run before another CreatLevel, which otherwise continues
 * from the old ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MELDENEX.ElegantCar
{
    public class CarSceneManager : MonoBehaviour
    {
        public Material groundMaterial;
        public List<Texture> groundTextureList;
        public Sections sectionManager;
        public Transform levelParent;
        public Transform distanceParent;
        public GameObject terminal;
        public int selectedLevel;
        private float length = 0;
        private float width = 0;
        private static CarSceneManager _instance;
        private List<GameObject> groundList = new List<GameObject>();


        public static CarSceneManager Instance
        {
            // Found in the scene on first use and cached.
            get { return _instance != null ? _instance : (_instance = FindObjectOfType<CarSceneManager>()); }
        }


        void Start()
        {
            CreatLevel(PlayerInfoManager.Instance.playerInfo.gameLevel);
        }


        public void CreatLevel(int level)
        {
            ChangeGroundMaterial();

            // Sets LevelManager's raw selectedLevel, which currentSelectedConfig reads on the next
            // step.
            LevelManager.Instance.SelectedLevel = level;
            var config = LevelManager.Instance.currentSelectedConfig;

            for (int i = 0; i < config.section.Count; i++)
            {
                // Section ids in the config are 1-based, so id 1 picks sectionsList[0].
                GameObject go = Instantiate(sectionManager.sectionsList[config.section[i] - 1]);
                go.name = sectionManager.sectionsList[config.section[i] - 1].name;
                go.transform.SetParent(levelParent, false);
                // Scales x by sectionWidth/12, so a width of 12 keeps the prefab's own scale.
                go.transform.localScale = new Vector3(config.sectionWidth[i] / 12f, go.transform.localScale.y, go.transform.localScale.z);

                var groundData = go.GetComponent<GroundData>();
                if (i == 0)
                {
                    // Starting width at minus half the first width centres the first section on x
                    // = 0.
                    width = -config.sectionWidth[0] / 2f;

                }

                // Even-indexed sections run along z and push length forward by their
                // sectionLength; odd ones are turned 90 degrees about y, placed half their width
                // past the current length, and push width forward. With widths 12 and 12, section
                // 0 sits at (0, 0, 0) and length becomes L0; section 1 sits at (-6, 0, L0 + 6) and
                // width becomes -6 + L1.
                if (i % 2 == 0)
                {
                    go.transform.localPosition = new Vector3(width + config.sectionWidth[i] / 2f, 0, length);
                    length = length + groundData.sectionLength;
                    go.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    groundData.isDirect = true;
                }
                else
                {
                    go.transform.localPosition = new Vector3(width, 0, length + config.sectionWidth[i] / 2f);
                    go.transform.localRotation = Quaternion.Euler(0, 90f, 0);
                    width = width + groundData.sectionLength;
                    groundData.isDirect = false;
                }
                groundList.Add(go);
            }

            GameObject t = Instantiate(terminal);
            t.name = "terminal";
            t.transform.SetParent(levelParent, false);
            // An even count means the last section was a turned one, so the terminal goes 12.5
            // past width and back from length by (25 - last width)/2; with a last width of 12 that
            // is length - 6.5. For an odd count the terminal sits centred on the last straight
            // section at length.
            if (config.section.Count % 2 == 0)
            {
                t.transform.localPosition = new Vector3(width + 12.5f, 0, length - (25f - config.sectionWidth[config.section.Count - 1]) / 2f);
            }
            else
            {
                t.transform.localPosition = new Vector3(width + config.sectionWidth[config.section.Count - 1] / 2f, 0, length);

            }

            groundList.Add(t);

        }


        IEnumerator Remove()
        {
            yield return new WaitForSeconds(2f);
            RemoveScene();
        }

        void Update()
        {
        }

        public void RemoveScene()
        {
            // Unparents the children before destroying them.
            levelParent.DetachChildren();
            distanceParent.DetachChildren();

            for (int i = groundList.Count - 1; i >= 0; i--)
            {
                if (groundList[i] == null)
                {
                    return;
                }
                // Moving the object far below hides it at once, because Destroy only takes effect
                // at the end of the frame.
                groundList[i].transform.position = new Vector3(0, -1000, 0);
                Destroy(groundList[i]);
            }
            groundList.Clear();
            length = 0;
            width = 0;

        }

        public float Length
        {
            get
            {
                return length;
            }
        }

        public float Width
        {
            get
            {
                return width;
            }
        }

        public Vector3 GetRevivePos(Vector3 diePos)
        {
            return Vector3.one;
        }

        /// <summary>
        /// 修改静态贴图
        /// </summary>
        public void ChangeGroundMaterial()
        {
            // Level 1 always uses the first texture; other levels pick a random one, where the
            // float range [0, Count - 0.01] floored gives 0..Count-1, e.g. 0..2 for three
            // textures. The material is shared, so every renderer using it changes.
            if (PlayerInfoManager.Instance.playerInfo.gameLevel == 1)
            {
                groundMaterial.mainTexture = groundTextureList[0];
            }
            else
            {
                if (groundTextureList.Count > 0)
                {
                    int randomIndex = Mathf.FloorToInt(UnityEngine.Random.RandomRange(0, groundTextureList.Count - 0.01f));
                    groundMaterial.mainTexture = groundTextureList[randomIndex];
                }
            }
        }
    }
}
