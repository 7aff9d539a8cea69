/*
 * Button that raises OnDoubleClick when two clicks land less than doubleClickTime seconds apart,
 * while ordinary onClick listeners still run for every click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DoubleClickButton : Button
{
    public float doubleClickTime = 0.3f;

    // ダブルクリック時に呼ばれるイベント
    public UnityEvent OnDoubleClick;

    private float lastClickTime = 0;

    void DoubleClicked()
    {
        // Example: clicks at 1.0 and 1.2 seconds fire the event, since 0.2 < 0.3; a later click at
        // 1.5 only records its time.
        if ((Time.time - lastClickTime) < doubleClickTime)
        {
            // 所定のクリック時間よりも早い場合、DoubleClickイベントを呼び出す
            OnDoubleClick.Invoke();
            // A third quick click starts a new pair rather than firing again.
            lastClickTime = 0;
            return;
        }
        lastClickTime = Time.time;
    }

    // クリック時に呼ばれる関数を追加・解除する
    protected override void OnEnable()
    {
        base.OnEnable();
        onClick.AddListener(DoubleClicked);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        onClick.RemoveListener(DoubleClicked);
    }
}
