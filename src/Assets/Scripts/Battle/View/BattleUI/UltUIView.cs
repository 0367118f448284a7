/*
 * Switches rendering to a temporary ultimate-skill camera and back. ChangeToTempCamera spawns the
 * camera prefab under the hero, turns off the main camera, points hurt text at the new camera and
 * registers it with CameraManager for ultimate shakes. ChangeToOldCamera reverses these steps and
 * destroys the spawned object. Calls should come in pairs, because each change creates a new
 * instance.
 */
using UnityEngine;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller;


namespace Assets.Scripts.Battle.View.BattleUI
{
    public class UltUIView : MonoBehaviour
    {
        public GameObject prefabGb;
        private Transform tempRoot;
        private Camera tempCamera;
        private SkillData skillData;
        private int oldLayer;
        public int ultIndex;
        private GameObject tempGb;

        /// <summary>
        /// 控制音量,不推薦直接使用
        /// </summary>
        private void SetBGMVolume(float volume)
        {
            TeldatiaModuleManager.audioMoule.SetBGMVolume(volume);
        }

        /// <summary>
        /// 創建臨時camera 並定位攝影機位子
        /// </summary>
        public void SetCameraTarget(Transform transform)
        {
            // prefabGb must contain a child named GameCamera with a Camera. The instance's local
            // rotation is zeroed so it lines up with the given parent.
            tempGb = CreateUtils.CreateByPrefab(prefabGb, transform, true);
            tempCamera = tempGb.transform.Find("GameCamera").GetComponent<Camera>();
            tempRoot = tempGb.transform;
            tempGb.transform.localRotation = Quaternion.Euler(0,0,0);
        }
        /// <summary>
        /// 改變攝影機
        /// </summary>
        public virtual void ChangeToTempCamera(Actor hero)
        {
            SetCameraTarget(hero.transform);
			CameraManager.instance.EnableMainCamera (false);
            HurtTextManager.Instance.Change3DCamera(tempCamera);
            CameraManager.instance.SetUltCamera(tempGb);
            // RaycastCutOff is optional; when present, it is told to keep the hero visible.
            RaycastCutOff raycastCutOff = tempCamera.GetComponentInChildren<RaycastCutOff>();
            //必殺時顯示hero
            if (raycastCutOff != null)
            {
                raycastCutOff.CutOffAndShowActor(hero);
            }

        }
        /// <summary>
        /// 改回來
        /// </summary>
        public void ChangeToOldCamera()
        {
			// The main camera and hurt text are restored even when no temporary camera exists. The
			// cutoff is recovered before the object that holds it is destroyed.
			CameraManager.instance.EnableMainCamera (true);
            HurtTextManager.Instance.Change3DCamera(null);

            if (tempCamera != null)
            {
                RaycastCutOff raycastCutOff = tempCamera.GetComponentInChildren<RaycastCutOff>();
                if (raycastCutOff != null)
                {
                    raycastCutOff.RecoverCutOff();
                }
                DestroyImmediate(tempGb);
            }
        }

        public Camera GetTempCamera()
        {
            return tempCamera;
        }
    }
}
