/*
 * Builds the league battle map and its grid cells once the model reports MapDataLoadOk, then
 * refreshes every cell on UpdateView events. InitMap loads the background prefab under this
 * object's parent, sizes the LeagueBattleCamera from the map texture, and then starts
 * CreateGridMap. CreateGridMap places one GridItemView per map grid, one per frame, and records
 * each in gridTable by index. When every cell is placed, it notifies the control with
 * MapViewLoadOk. UpdateView and getGridItemView read gridTable, so they only see cells created so
 * far.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.LeagueBattle.View.GridMap;
using System;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.View;

namespace Script.LeagueBattle.View.GridMap
{
	public class GridMapView : BaseComponet
	{
		/// <summary>
		/// These are half steps: neighbouring cells sit 85 apart horizontally and 99 apart
		/// vertically.
		/// </summary>
		private const float COL_UNIT_Size = 42.5f;
		private const float ROW_UNIT_Size = 49.5f;
		public GameObject gridObject;
        private Transform background_node;
        private LeagueBattleCamera lbCamera;
        /// <summary>
        /// Maps an int grid index to the GridItemView of the cell created for it.
        /// </summary>
        private Hashtable gridTable;
        public GridMapView()
        {
            gridTable = new Hashtable();
        }
		
		void Start ()
		{
            background_node = this.transform.parent;
            // Needs a child named 3DCamera under the parent, and that child must carry a
            // LeagueBattleCamera.
            lbCamera = this.transform.parent.Find("3DCamera").GetComponent<LeagueBattleCamera>();

            LeagueBattleModel model = (LeagueBattleModel)BaseApp.GetModel();
            model.addNotify(OnNotification);
            addNotify(BaseApp.GetControl().OnNotification);
		}
        public void UpdateView(LeagueBattleModel model)
        {
            foreach (DictionaryEntry e in gridTable)
            {
                GridItemView gridItemView = e.Value as GridItemView;
                // Uses the same key in mapGrids, so every created cell's index must still be
                // present in the model.
                Script.LeagueBattle.Model.GridItemModel gridItemModel = model.gridMapModel.mapGrids[e.Key] as Script.LeagueBattle.Model.GridItemModel;
                gridItemView.UpdateView(gridItemModel, LeagueBattleModel.tip);
            }
        }
        public void InitMap(GridMapModel model)
        {
            StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(model.mapAssetId, delegate(GameObject prefab)
            {
                if (prefab == null)
                {
                    return;
                }
                GameObject background = (GameObject)GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
                background.transform.parent = background_node;
                // The background is turned 180 degrees about y and placed one unit below this
                // object's parent.
                background.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                background.transform.localScale = Vector3.one;
                background.transform.localPosition = new Vector3(0, -1, 0);

                Texture texture= GetMapTexture(background);

                // The camera is sized from the map texture's pixel width and height.
                lbCamera.Initialize(texture.width, texture.height);

                // Cells are created only after the background has loaded. A null prefab returns
                // early, so no cells are made and MapViewLoadOk is never sent.
                this.StartCoroutine(CreateGridMap(model));
            }));
            
        }

        public Texture GetMapTexture( GameObject background)
        {
            // Expects a child named CountryMapQuad with a Renderer whose material has a _MainTex
            // texture.
            Transform mapquad = background.transform.FindChild("CountryMapQuad");
            Renderer mapquadren = mapquad.GetComponent<Renderer>();
            Material mapquadmat = mapquadren.material;
            Texture mapquadtex = mapquadmat.GetTexture("_MainTex"); 

            return mapquadtex;
        }

        public IEnumerator CreateGridMap(GridMapModel model)
        {
            // For example, with 5 columns and 4 rows, startPos is (-170, 0, 148.5), the centre of
            // the top-left cell.
            Vector3 startPos =new Vector3(-(model.cols - 1) * COL_UNIT_Size, 0, (model.rows - 1) * ROW_UNIT_Size);
            
            foreach (DictionaryEntry kvp in model.mapGrids)
            {
                var gb=CreateGridObject(startPos, model, (int)kvp.Key);
                gridTable.Add((int)kvp.Key,gb.GetComponent<GridItemView>());
                // Yielding after each cell spreads the creation over frames, one cell per frame.
                yield return 0;
            }
            
            notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.MapViewLoadOk));

        }

        public GridItemView getGridItemView(int index)
        {
            return (GridItemView)gridTable[index];
        }

		private GameObject CreateGridObject(Vector3 startPos, GridMapModel map , int index)
		{
			Vector3 pos;
            pos = new Vector3();
			// Tracing an example: column 2 gives x = -170 + 2*85 = 0. Row 1 gives z = 148.5 - 99 =
			// 49.5, and when IsEven(index) holds another 49.5 is subtracted, giving 0. This shifts
			// alternate cells down by half a row.
			pos.x = startPos.x + map.ParseColumnIndex(index) * COL_UNIT_Size * 2;
            pos.z = startPos.z - map.ParseRowIndex(index) * ROW_UNIT_Size * 2 + (map.IsEven(index) ? -ROW_UNIT_Size : 0);
            GameObject g = CreateUtils.CreateByPrefab(gridObject, transform, pos, true);
            
			g.SetActive (true);
            // The cell's war-table row decides which town icon init shows.
            g.GetComponent<GridItemView>().init(index, map.warTableData[index]);
			return g;
		}

        public override void OnNotification(object sender, EventArgs e)
        {
            
            // The check uses exact type equality, so senders that are subclasses of
            // LeagueBattleModel are ignored.
            if (sender.GetType() == typeof(LeagueBattleModel))
            {
                LeagueBattleModel m = (LeagueBattleModel)sender;
                string eventType = e.ToString();

                if (eventType == MVEventArgs.Action.MapDataLoadOk.ToString())
                {
                    LeagueBattleModel model = (LeagueBattleModel)sender;
                    InitMap(model.gridMapModel);
                }
                else if (eventType == MVEventArgs.Action.UpdateView.ToString())
                {
                    UpdateView(m);                
                }
            }
        }


	}
}
