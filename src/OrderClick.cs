/*
 * Makes a set of images clickable one at a time, in list order. Start gives each image an
 * OrderClick_2 forwarder and enables only the first. Each click enables the next image and may
 * destroy the clicked one.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 按次序点击 之后会自动显示下一个
/// </summary>
public class OrderClick : MonoBehaviour {


    public List<Image> imas;

    /// <summary>
    /// 点击之后 摧毁自身
    /// </summary>
    public bool destory;

    /// <summary>
    /// 最后一个点击之后是否会被摧毁
    /// </summary>
    public bool lastSpecial;

    private void Start()
    {
        for (int i = 0; i < imas.Count; i++)
        {
            Image temp = imas[i];
            temp.raycastTarget = false;
            temp.gameObject.AddComponent<OrderClick_2>().Sets(this);
        }

        imas[0].raycastTarget = true;
    }


    public void NextOpen(Transform tr)
    {
        for (int i = 0; i < imas.Count - 1; i++)
        {
            if (tr.GetComponent<Image>() == imas[i])
            {
                imas[i + 1].raycastTarget = true;
            }
        }

        if (destory)
        {
            // With lastSpecial set, the last image survives, while earlier ones are destroyed.
            if (!(tr.GetComponent<Image>() == imas[imas.Count - 1] && lastSpecial == true))
            {
                Destroy(tr.gameObject);

            }
        }
    }
}

/// <summary>
/// Forwards clicks on its image to the OrderClick passed to Sets.
/// </summary>
public class OrderClick_2 : MonoBehaviour,  IPointerClickHandler {

    private OrderClick father;

    public void OnPointerClick(PointerEventData eventData)
    {
        father.NextOpen(transform);
    }

    public void Sets(OrderClick father)
    {
        this.father = father;
    }
}
