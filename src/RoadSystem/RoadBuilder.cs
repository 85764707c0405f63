/*
 * Holds the road as an ordered list of Block pieces and lays them out end to end with Generate,
 * which each change calls. Pieces come from BuilderUI one at a time, or from saved maps through
 * BlockSerialize, loaded for editing, for play, or shared through the Photon room's custom
 * properties. Adding and removing a block each record an undo step in RoadUndo, and blocksRecord
 * keeps copies of the block list that UndoRemoveBlock restores. The selected block is static and
 * shared with BuilderUI and BuilderCamera; selecting one greys it, refreshes the angle and flip
 * controls, and retargets the camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RoadSystem
{
    public class RoadBuilder : Photon.PunBehaviour
    {
        public static string selectedLevel;
        [HideInInspector]
        public string map_s;
        [HideInInspector]
        public List<Block> blocks = new List<Block>();
        public Transform startingPoint;
        public BuilderCamera cam;


        /// <summary>
        /// Static, so BuilderUI, BuilderCamera and the flip button reach the selected block without
        /// a reference. Awake clears it for each new builder.
        /// </summary>
        public static Block selectedBlock;
        private float selectTimer = 0;
        /// <summary>
        /// Copies of the block list, pushed by AddBlock as arrays and by RemoveBlock as lists. Both
        /// step types push one copy and their undo pops one, so the newest entry belongs to the
        /// newest undo step.
        /// </summary>
        private List<System.Object> blocksRecord = new List<System.Object>();
        [HideInInspector]
        public BlockSerialize bs = new BlockSerialize();
        float selectThreshold = 0.2f;


        void Awake()
        {
          
            bs = new BlockSerialize();
            BuildFromData(selectedLevel);
            selectedBlock = null;
        }

        /// <summary>
        /// Reset the position of each block to the correct location
        /// </summary>
        public void Generate()
        {
            // Block i is placed from block i-1, so the list order is the road order and the loop
            // must run front to back.
            for (int i = 0; i < blocks.Count; i++)
            {
                if (i == 0)
                {
                    // The first block sits at startingPoint; its rotation is left as it is.
                    blocks[0].transform.position = startingPoint.position;
                }
                else
                {
                    blocks[i].transform.position = blocks[i - 1].GetEndPosition();
                    // The previous block's rotation is turned further by the rotation from the
                    // builder's forward axis to the previous block's direction, so each piece
                    // continues where the last one points.
                    blocks[i].transform.rotation = blocks[i - 1].transform.rotation * Quaternion.FromToRotation(this.transform.forward, blocks[i - 1].direction);

                    if (blocks[i].canBeRotated)
                    {
                        // Rotatable blocks keep only their heading and then roll about their
                        // forward axis by angle: an angle of 11.25 banks the piece 11.25 degrees.
                        blocks[i].transform.rotation = Quaternion.Euler(0, blocks[i].transform.eulerAngles.y, 0) * Quaternion.Euler(Vector3.forward * blocks[i].angle);
                    }

                }

                // The block's own offset is added after placement, for both the first and later
                // blocks.
                blocks[i].transform.position += blocks[i].offset;
            }
        }

        public static void BuildFromData(string json)
        {
        }


        /// <summary>
        /// Add the given block to the road and regenerate the road
        /// </summary>
        /// <param name="b"></param>
        public void AddBlock(Block b)
        {
            b.gameObject.SetActive(true);
            blocks.Add(b);
            // BlockNumber is the 1-based position at the time of adding, so the third block gets
            // 3. Removing or restoring blocks does not renumber the others.
            b.BlockNumber = blocks.Count;
            Generate();
            SelectBlock(b);
            // This copy keeps blocksRecord in step with the undo history; UndoAddBlock pops it.
            blocksRecord.Add(blocks.ToArray());
            // Recorded after selection; RecordObject also enables the undo button through
            // BuilderUI.Instance.
            RoadUndo.RecordObject(b, UndoAddBlock);
        }

        /// <summary>
        /// Undo action for AddBlock
        /// </summary>
        /// <param name="b"></param>
        public void UndoAddBlock(Block b)
        {
            if (blocksRecord.Count > 0)
            {
                // Drops the copy AddBlock pushed, keeping blocksRecord aligned with RoadUndo.
                blocksRecord.RemoveAt(blocksRecord.Count - 1);
            }

            if (selectedBlock == b)
            {
                // Selection moves to the block before b: removing the selected 4th block selects
                // the 3rd.
                int nextBlock = blocks.IndexOf(selectedBlock) - 1;

                if (nextBlock >= 0 && nextBlock < blocks.Count)
                {
                    SelectBlock(blocks[nextBlock]);
                }
                else
                {
                    // b is the first block. When others remain, b is taken out before selecting,
                    // so the new last block is selected rather than b.
                    if (blocks.Count > 1)
                    {
                        blocks.Remove(b);
                        SelectBlock(blocks[blocks.Count - 1]);

                        b.gameObject.SetActive(false);
                        Generate();
                        return;
                    }
                    else
                    {
                        selectedBlock = null;
                        // Nothing is selected
                    }
                }
            }

            // b is only deactivated, not destroyed, so redo can add the same object again.
            blocks.Remove(b);
            b.gameObject.SetActive(false);
   
            Generate();
        }

        /// <summary>
        /// Removes the given block from the scene
        /// </summary>
        /// <param name="b"></param>
        public void RemoveBlock(Block b)
        {
            // Removing the only block is refused, and then no undo step or copy is recorded.
            if (blocks.Count != 1)
            {

                RoadUndo.RecordObject(b, UndoRemoveBlock);
                // Copy of the list before b leaves it, so UndoRemoveBlock can put b back in its
                // old place.
                blocksRecord.Add(new List<Block>(blocks.ToArray()));
                if (selectedBlock == b)
                {
                    int nextBlock = blocks.IndexOf(selectedBlock) - 1;

                    if (nextBlock >= 0 && nextBlock < blocks.Count)
                    {
                        SelectBlock(blocks[nextBlock]);
                    }
                    else
                    {
                        if (blocks.Count > 1)
                        {
                            blocks.Remove(b);
                            SelectBlock(blocks[blocks.Count - 1]);

                            b.gameObject.SetActive(false);
                            Generate();
                            return;
                        }
                        else
                        {
                            selectedBlock = null;
                            // Nothing is selected
                        }
                    }
                }

                blocks.Remove(b);
                b.gameObject.SetActive(false);
                Generate();
            }
        }

        public void UndoRemoveBlock(Block b)
        {
            // Replaces the whole list with the newest copy, the one RemoveBlock took, restoring
            // the old order with b in it.
            blocks = new List<Block>((IEnumerable<Block>)blocksRecord[blocksRecord.Count - 1]);
            blocksRecord.RemoveAt(blocksRecord.Count - 1);
            b.gameObject.SetActive(true);
            Generate();
            SelectBlock(b);
        }

        /// <summary>
        /// Selects the block within the Road. Updates the camera target and road UI
        /// </summary>
        /// <param name="b"></param>
        public void SelectBlock(Block b)
        {
            // Unity's bool conversion is false for null and for destroyed objects, so those leave
            // the selection unchanged.
            if (b)
            {
                // un-highlight the current block
                if (selectedBlock)
                {
                    // Child 0 carries the Renderer that shows selection: white is normal and grey
                    // marks the selected block.
                    selectedBlock.transform.GetChild(0).GetComponent<Renderer>().material.color = Color.white;
                }

                selectedBlock = b;
                selectedBlock.transform.GetChild(0).GetComponent<Renderer>().material.color = Color.grey;

                // BuilderUI.Instance and cam must be set before any selection.
                BuilderUI.Instance.ResetAngle();
                cam.SetCameraTarget();
            }

        }

        public void SaveMap(string mName)
        {
            List<SerializeMap> map = new List<SerializeMap>();
            foreach (Block b in blocks)
            {
                // Stores each block's name, angle and flip state in road order. AddBlock and
                // LoadMap set that name to the prefab name.
                map.Add(new SerializeMap(b.name, b.angle, b.flipped));
            }
            bs.SaveMap(mName, map);
        }

        /// <summary>
        /// Load the saved map stored under mapNum for editing
        /// </summary>
        /// <param name="mapNum"></param>
        public void LoadMap(string mapNum)
        {
            if (bs == null)
            {
                bs = new BlockSerialize();
            }
            // Pieces are built in saved order with their stored angle and flip flag. Flipped
            // pieces also get FlipBlock called after the flag is set.
            List<SerializeMap> map = bs.LoadMap(mapNum);
            foreach (SerializeMap piece in map)
            {
                var blockPrefab = Resources.Load<GameObject>("Road/" + piece.BlockName);
                GameObject blockObject = GameObject.Instantiate(blockPrefab);
                // Named as the prefab, as AddBlock names its pieces, so saving the edited road stores the prefab name.
                blockObject.name = piece.BlockName;

                Block b = blockObject.GetComponent<Block>();
                b.angle = piece.Angle;
                b.flipped = piece.flipped;
                if (b.flipped == true)
                {
                    b.FlipBlock();
                }

                blocks.Add(b);
                b.BlockNumber = blocks.Count;
                // Each piece gets a selection button but no undo step and no blocksRecord copy.
                BuilderUI.Instance.MakeButton(b);
            }
            // One Generate after all pieces are added lays out the whole road.
            Generate();
        }
        public void LoadMapForUse(string mapNum)
        {
            if (bs == null)
            {
                bs = new BlockSerialize();
            }
            // Same build as LoadMap but without buttons or renaming, for playing rather than
            // editing.
            List<SerializeMap> map = bs.LoadMap(mapNum);
            foreach (SerializeMap piece in map)
            {
                var blockPrefab = Resources.Load<GameObject>("Road/" + piece.BlockName);
                GameObject blockObject = GameObject.Instantiate(blockPrefab);

                Block b = blockObject.GetComponent<Block>();
                b.angle = piece.Angle;
                b.flipped = piece.flipped;
                if (b.flipped == true)
                {
                    b.FlipBlock();
                }

                blocks.Add(b);
                b.BlockNumber = blocks.Count;
            }
            Generate();
        }

        public void SendMap(string mapNum)
        {
            // Only player 1 reads the map from its own PlayerPrefs and publishes it as JSON in the
            // room property "CM".
            if (PhotonNetwork.player.ID == 1)
            {
                if (bs == null)
                {
                    bs = new BlockSerialize();
                }
                List<SerializeMap> map = bs.LoadMap(mapNum);
                map_s = bs.SerializeMapOnline(map);
                ExitGames.Client.Photon.Hashtable myCustomProperties = new ExitGames.Client.Photon.Hashtable();
                myCustomProperties.Add("CM", map_s);
                Debug.Log(myCustomProperties);
                PhotonNetwork.room.SetCustomProperties(myCustomProperties, null, false);
            }

            // Every player, player 1 included, then builds the road from the room property.
            StartCoroutine(OtherPlayerMap());
        }
        public System.Collections.IEnumerator OtherPlayerMap()
        {
            string mapJson = string.Empty;
            // Waits until "CM" has reached this client; the coroutine runs on this behaviour, so
            // it stops if the object is disabled or destroyed.
            yield return new WaitUntil(() => PhotonNetwork.room.customProperties.ContainsKey("CM") == true);
            if (PhotonNetwork.room.customProperties.ContainsKey("CM"))
            {
              mapJson = (string)PhotonNetwork.room.customProperties["CM"];
            }
            Debug.Log("mxmxmxm     ,xmxmxmxmxmxmxmxmxmaskdgsahjh");
            if (bs == null)
            {
                bs = new BlockSerialize();
            }
        Debug.Log(mapJson);
            // Built like LoadMapForUse, but from the received JSON instead of PlayerPrefs.
            List<SerializeMap> map = bs.LoadMapOnline(mapJson);
            foreach (SerializeMap piece in map)
            {
                var blockPrefab = Resources.Load<GameObject>("Road/" + piece.BlockName);
                GameObject blockObject = GameObject.Instantiate(blockPrefab);

                Block b = blockObject.GetComponent<Block>();
                b.angle = piece.Angle;
                b.flipped = piece.flipped;
                if (b.flipped == true)
                {
                    b.FlipBlock();
                }

                blocks.Add(b);
                b.BlockNumber = blocks.Count;
            }
            Generate();
        
    }


        /// <summary>
        /// Publishes the current Photon server time in the room property "ST".
        /// </summary>
        protected void SetRoundStartTime()
        {
            ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable() { { "ST", PhotonNetwork.time } };
            PhotonNetwork.room.SetCustomProperties(props, null, false);
        }


	}
}
