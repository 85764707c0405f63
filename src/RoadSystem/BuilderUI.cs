/*
 * Drives the road builder's UI and forwards its buttons to RoadBuilder and RoadUndo. Outside the
 * "Online" scene, Awake picks one of three starts from PlayerPrefs: edit the saved map named by
 * "MapToEdit" with the undo history cleared, load the map in "MapLoad" for play, or begin a new
 * road with the start piece. Each block added for editing gets a button in the scroll view that
 * selects it, and selecting a block calls back into ResetAngle to show the slider and flip button
 * that block allows. In the online scene Sendm waits for a Photon room and then loads the shared
 * map.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Xml.Serialization;

namespace RoadSystem
{
    public class BuilderUI : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and Sendm. RoadBuilder and RoadUndo reach the UI through it, so this object
        /// must have awakened before any block is selected or recorded.
        /// </summary>
        public static BuilderUI Instance;
        public RoadBuilder builder;
        public Slider slider;
        public Button undoButton;
        public GameObject blockButton;
        public Button flipButton;
        public Transform scrollView;
        /// <summary>
        /// When set, starting a new road first deletes every saved map and the name counter from
        /// PlayerPrefs.
        /// </summary>
        public bool DeleteALL;
        public InputField mNameInput;
      

        void Awake()
        {

            Instance = this;
            if (SceneManager.GetActiveScene().name != "Online")
            {

                // Any value other than "NULL" is taken as the key of a saved map to edit.
                if (PlayerPrefs.GetString("MapToEdit") != "NULL")
                {
                    undoButton.interactable = false;
                    RoadUndo.undoActions.Clear();
                    RoadUndo.undoObjects.Clear();
                    RoadUndo.redoActions.Clear();
                    RoadUndo.redoObjects.Clear();
                    slider.gameObject.SetActive(false);
                    string mapKey = PlayerPrefs.GetString("MapToEdit");

                    EditMap(mapKey);
                }

                else if (PlayerPrefs.GetString("MapLoad") != "0")
                {
                    // Only a traffic type of 15 loads the map. With any other type, a set
                    // "MapLoad" leaves the road empty.
                    if (PlayerPrefs.GetInt("TrafficType") == 15)
                    {
                        string mapKey = PlayerPrefs.GetString("MapLoad");

                        Load(mapKey);
                    }
                }

                else
                {
                    if (DeleteALL)
                    {
                        PlayerPrefs.DeleteKey("Testmapx");
                        PlayerPrefs.DeleteKey("D_Key");
                    }
                    if (slider != null)
                    {
                        slider.gameObject.SetActive(false);


                        // A new road always starts with the start piece, which is the first block
                        // and cannot be undone away: its undo step is dropped and undo disabled.
                        AddBlock("Start_Road-block");
                        RoadUndo.undoActions.Clear();
                        RoadUndo.undoObjects.Clear();
                        undoButton.interactable = false;
                    }    
                }

            }
        }
        /// <summary>
        /// Coroutine for the online scene: it waits until this client is in a Photon room, then
        /// loads the map.
        /// </summary>
        public System.Collections.IEnumerator Sendm()
        {

            Instance = this;

            yield return new WaitUntil(() => PhotonNetwork.inRoom == true);

            string mapKey = "x";
            // Only player 1 looks the key up in its PlayerPrefs; the others pass "x", which
            // SendMap never reads for them, since they wait for player 1's published copy.
            if (PhotonNetwork.player.ID == 1)
            {
                mapKey = PlayerPrefs.GetString("MapLoad");

            }
            LoadOnline(mapKey);
        }
        public void AddBlock(string sourceName)
        {
           
            // Caps the road at 50 blocks; a request beyond that is ignored.
            if (builder.blocks.Count <= 49)
            {
             
            var blockPrefab = Resources.Load<GameObject>("Road/" + sourceName);
            GameObject blockObject = GameObject.Instantiate(blockPrefab);
            // Renamed to the prefab name rather than Unity's "(Clone)" name, because SaveMap
            // stores b.name and loading looks that name up under Resources/Road.
            blockObject.name = sourceName;

            Block b = blockObject.GetComponent<Block>();
            MakeButton(b);
            // builder.AddBlock numbers, lays out and selects the block, and records it for undo.
            builder.AddBlock(b);
            }
        }

        public void MakeButton(Block b)
        {
            // Add it into the scene
            GameObject o = Instantiate(blockButton);
            // Passing false keeps the button's local layout values instead of its world position,
            // so the scroll view lays it out.
            o.transform.SetParent(scrollView, false);

            BlockRef br = o.GetComponent<BlockRef>();
            // Block and button point at each other, and BlockRef reads the block's number through
            // this reference when it starts.
            br.block = b;
            b.bref = br;

            Button button = o.GetComponent<Button>();

            // The lambda captures b, so each button selects its own block.
            button.onClick.AddListener(() =>
            {
                builder.SelectBlock(b);
            });
        }

        public void UpdateAngle()
        {
            // Maps the slider's 0 to 1 range onto an angle from 22.5 at 0 to -22.5 at 1, with 0 in
            // the middle. Generate then lays the road out again. A block must be selected.
            RoadBuilder.selectedBlock.angle = -(slider.value - 0.5f) * 45f;
            builder.Generate();
        }

        public void ResetAngle()
        {
            if (RoadBuilder.selectedBlock.canBeRotated)
            {
                slider.gameObject.SetActive(true);

                // The block's angle back onto the slider, as UpdateAngle maps it: 11.25 gives 0.25.
                slider.value = 0.5f - RoadBuilder.selectedBlock.angle / 45f;
            }
            else if (slider != null)
            {
                slider.gameObject.SetActive(false);
            }

            if (RoadBuilder.selectedBlock.canBeFlipped)
            {
                flipButton.gameObject.SetActive(true);
                // Listeners are cleared first so each selection leaves only one handler, and that
                // handler flips whichever block is selected at click time.
                flipButton.onClick.RemoveAllListeners();
                flipButton.onClick.AddListener(() =>
                {
                    RoadBuilder.selectedBlock.FlipBlock();
                    builder.Generate();
                });
            }
            else if (flipButton != null)
            {
                flipButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Delete the currently seleced Block from the scene
        /// </summary>
        public void DeleteBlock()
        {
            // RoadBuilder does nothing when exactly one block is left.
            builder.RemoveBlock(RoadBuilder.selectedBlock);
        }

        /// <summary>
        /// Undo the most recently recorded action
        /// </summary>
        public void Undo()
        {
            // Needs at least one recorded step; the undo button is disabled once none remain.
            RoadUndo.PerformUndo();
        }

        public void Redo()
        {
            RoadUndo.PerformRedo();
        }

        /// <summary>
        /// Save the current Road Map under the entered name
        /// </summary>
        public void Save()
        {
            // Saved under the typed name plus a running counter, so the same name can be saved
            // more than once.
            builder.SaveMap(mNameInput.text);
        }

        /// <summary>
        /// Load the saved Road Map stored under 'mapNum'
        /// </summary>
        /// <param name="mapNum"></param>
        public void Load(string mapNum)
        {
            // Loads for play: the pieces get no buttons, selection or undo records.
            builder.LoadMapForUse(mapNum);
        } 
        public void EditMap(string mapNum)
        {
            // Loads for editing: each piece gets a selection button but no undo step, so loaded
            // pieces cannot be undone away.
            builder.LoadMap(mapNum);
        }
        public void LoadOnline(string mapNum)
        {
            // Player 1 publishes its saved map to the room, then every client, player 1 included,
            // builds the road from the room's copy.
            builder.SendMap(mapNum);
        }


    }
}
