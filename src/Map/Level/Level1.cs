/*
 * Handles clicks on the grid. Left-button clicks go to TowerManager.OnClickGrid, and clicks are
 * ignored while the camera is moving.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace Map.Level
{
    // 网格点击事件监听
    public class Level1 : MonoBehaviour
    {
        public CameraMove cameraMove;
        public void OnClick(BaseEventData eventData)
        {
            if (cameraMove.isMoving)
            {
                return;
            }
            PointerEventData ped = eventData as PointerEventData;
            if (ped.button == PointerEventData.InputButton.Left)
            {
                // 添加单元格可操作性
                TowerManager.Ins.OnClickGrid();

            }
        }
    }
}
