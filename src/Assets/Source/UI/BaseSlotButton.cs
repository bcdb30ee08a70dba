/*
 * Base for clickable slot buttons. Subclasses store data when initialized and override one or both
 * sendSelectionData overloads to publish it. A pointer click passes selectionData to the
 * single-object overload and then selectionDatas to the array overload. The base versions of both
 * do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Source.UI.Base
{
public class BaseSlotButton : MonoBehaviour, IPointerClickHandler
{
    public Action clickAction;
    protected object selectionData;
    protected object[] selectionDatas;

    public virtual void initializeButton(object initData)
    {

    }

    public virtual void initializeButton(object[] initDatas)
    {

    }
    protected virtual void sendSelectionData(object param)
    {

    }

    protected virtual void sendSelectionData(object[] args)
    {

    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // Both overloads run on every click, so a subclass that overrides only one still receives
        // the other as a no-op call.
        sendSelectionData(selectionData);
        sendSelectionData(selectionDatas);
    }
}
}
