/*
 * Plays a sprite list on this object's Image as a one-shot frame animation, then hides the object.
 * StartAnimation shows frame 0 and arms playback. Update then steps one frame each time more than
 * mSep seconds have built up, and Show either swaps the sprite or, past the last frame, stops
 * playback and deactivates the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FireworkAnimation : MonoBehaviour
{
    public int FrameCount
    {
        get { return SpriteList == null ? 0 : SpriteList.Count; }
    }
    /// <summary>
    /// 帧序列
    /// </summary>
    public List<Sprite> SpriteList;
    /// <summary>
    /// 帧间隔，单位秒
    /// </summary>
    public float mSep = 0.05f;
    /// <summary>
    /// 图片对象
    /// </summary>
    private Image image;
    /// <summary>
    /// 间隔计时
    /// </summary>
    private float frameDelta = 0f;
    /// <summary>
    /// 当前帧编号
    /// </summary>
    int curFrameIndex;
    /// <summary>
    /// 是否开始播放
    /// </summary>
    private bool isStart = false;
 
    /// <summary>
    /// 帧动画开始
    /// </summary>
    public void StartAnimation()
    {
        // The Image is looked up on the first start and reused after that, and Show only runs once
        // StartAnimation has set isStart.
        if (image == null)
        {
            image = GetComponent<Image>();
        }
        curFrameIndex = 0;
        isStart = true;
        // SpriteList must hold at least one sprite here, or the index throws.
        image.sprite = SpriteList[0];
        gameObject.transform.rotation = Quaternion.identity;
        gameObject.SetActive(true);
    }
    /// <summary>
    /// 显示帧动画
    /// </summary>
    /// <param name="frameIndex"></param>
    void Show(int frameIndex)
    {
        if (frameIndex >= FrameCount)
        {
            isStart = false;
            gameObject.SetActive(false);
        }
        else
        {
            image.sprite = SpriteList[frameIndex];
        }
    }
    void Update()
    {
        frameDelta += Time.deltaTime;
        if (isStart && frameDelta > mSep)
        {
            // Resetting to zero rather than subtracting mSep drops any excess, so each frame stays
            // up for at least mSep seconds.
            frameDelta = 0;
            curFrameIndex++;
            Show(curFrameIndex);
        }
    }
}
