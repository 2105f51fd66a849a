/*
 * Makes clicks on a UI Image hit only where the sprite pixel under the pointer is not fully
 * transparent, and, for filled images, only inside the part currently filled. The pointer is
 * turned into rect-space coordinates, then into a texel inside the sprite's texture rect using
 * different rules for filled, sliced and other image types. That texel's alpha is then read. The
 * texture must be CPU-readable, and m_Image is cached in Start, so raycasts rely on Start having
 * run.
 */
using System;
using UnityEngine;


[RequireComponent(typeof(RectTransform), typeof(UnityEngine.UI.Image))]
public class RaycastMask : MonoBehaviour, ICanvasRaycastFilter {

    UnityEngine.UI.Image m_Image;

    Sprite m_Sprite;




    //Use the Alpha of the Sprite to determine if it is a valid raycast location on the mask.
    public bool IsRaycastLocationValid(Vector2 screenPosition, Camera eventCamera) {
        // The sprite is read again on every query, so swapping the Image's sprite at runtime is
        // picked up.
        m_Sprite = m_Image.sprite;
        RectTransform rt = (RectTransform)transform;
        Vector2 localcursor;
        RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, screenPosition, eventCamera, out localcursor);

        // The local point is relative to the pivot; adding pivot times size measures it from the
        // bottom-left corner in rect units. For example, width 100, pivot 0.5 and local x of -50
        // give 0.
        Vector2 normalizedClickedLocation = new Vector2(localcursor.x + rt.pivot.x * rt.rect.width, localcursor.y + rt.pivot.y * rt.rect.height);
        Rect spriteRect = m_Sprite.textureRect;
        Rect rect = rt.rect;


        Vector2Int textureCoord = new Vector2Int(0, 0);
        // Divides by the rect size to get 0..1 across the image; for example, 25 / 100 = 0.25.
        Vector2 normalizedSpriteCoords = new Vector2(normalizedClickedLocation.x / rect.width, normalizedClickedLocation.y / rect.height);
        bool isHit = false;

        switch (m_Image.type) {
            case UnityEngine.UI.Image.Type.Filled:

                // Maps the 0..1 position into the sprite's area of its texture, which may be an
                // atlas. For example, a sprite rect with x 64 and width 128 at 0.25 gives texel x
                // 96.
                textureCoord = new Vector2Int(Mathf.FloorToInt(spriteRect.x + spriteRect.width * normalizedSpriteCoords.x), Mathf.FloorToInt(spriteRect.y + spriteRect.height * normalizedSpriteCoords.y));
                if (m_Image.fillMethod == UnityEngine.UI.Image.FillMethod.Horizontal || m_Image.fillMethod == UnityEngine.UI.Image.FillMethod.Vertical) {
                    float value = 0;
                    switch (m_Image.fillMethod) {
                        case UnityEngine.UI.Image.FillMethod.Horizontal:
                            value = normalizedSpriteCoords.x;
                            break;
                        case UnityEngine.UI.Image.FillMethod.Vertical:
                            value = normalizedSpriteCoords.y;
                            break;
                    }
                    // Origin 0 fills from the low edge, so a hit needs value <= fillAmount; origin
                    // 1 fills from the high edge. For example, with fillAmount 0.3 and origin 1, a
                    // hit needs value >= 0.7.
                    isHit = m_Image.fillOrigin == 0 && value <= m_Image.fillAmount || m_Image.fillOrigin == 1 && value >= 1 - m_Image.fillAmount;
                }//its a radial fill
                else {
                    Vector2 uv = new Vector2();
                    float uvangle = 0;
                    float deltaAngle = 0;
                    switch (m_Image.fillMethod) {

                        case UnityEngine.UI.Image.FillMethod.Radial90:
                            deltaAngle = Mathf.PI / 2;
                            // For each origin, uv is shifted so the fill's pivot corner or edge
                            // sits at (0,0), uvangle is the angle where the fill begins, and
                            // deltaAngle is the full sweep.
                            switch ((UnityEngine.UI.Image.Origin90)m_Image.fillOrigin) {
                                case UnityEngine.UI.Image.Origin90.BottomLeft:
                                    uv = normalizedSpriteCoords;
                                    uvangle = 0;
                                    break;
                                case UnityEngine.UI.Image.Origin90.BottomRight:
                                    uv = (normalizedSpriteCoords + Vector2.left);
                                    uvangle = Mathf.PI / 2;
                                    break;
                                case UnityEngine.UI.Image.Origin90.TopLeft:
                                    uv = (normalizedSpriteCoords + Vector2.down);
                                    uvangle = -Mathf.PI / 2;
                                    break;
                                case UnityEngine.UI.Image.Origin90.TopRight:
                                    uv = (normalizedSpriteCoords - Vector2.one);
                                    uvangle = -Mathf.PI;
                                    break;
                            }
                            break;

                        case UnityEngine.UI.Image.FillMethod.Radial180:
                            deltaAngle = Mathf.PI;
                            switch ((UnityEngine.UI.Image.Origin180)m_Image.fillOrigin) {
                                case UnityEngine.UI.Image.Origin180.Bottom:
                                    // The x axis is stretched to -1..1 so the bottom edge's
                                    // midpoint becomes the pivot of the half circle.
                                    uv = new Vector2(2 * normalizedSpriteCoords.x - 1, normalizedSpriteCoords.y);
                                    uvangle = 0;
                                    break;
                                case UnityEngine.UI.Image.Origin180.Right:
                                    uv = new Vector2(normalizedSpriteCoords.x - 1, 2 * normalizedSpriteCoords.y - 1);
                                    uvangle = Mathf.PI / 2;
                                    break;
                                case UnityEngine.UI.Image.Origin180.Left:
                                    uv = new Vector2(normalizedSpriteCoords.x, 2 * normalizedSpriteCoords.y - 1);
                                    uvangle = -Mathf.PI / 2;
                                    break;
                                case UnityEngine.UI.Image.Origin180.Top:
                                    uv = new Vector2(2 * normalizedSpriteCoords.x - 1, normalizedSpriteCoords.y - 1);
                                    uvangle = -Mathf.PI;
                                    break;
                            }
                            break;

                        case UnityEngine.UI.Image.FillMethod.Radial360:
                            // Radial360 pivots on the image centre, so both axes are remapped to
                            // -1..1 whatever the origin is.
                            uv = new Vector2(2 * normalizedSpriteCoords.x - 1, 2 * normalizedSpriteCoords.y - 1);
                            deltaAngle = 2 * Mathf.PI;
                            switch ((UnityEngine.UI.Image.Origin360)m_Image.fillOrigin) {
                                case UnityEngine.UI.Image.Origin360.Bottom:
                                    uvangle = -Mathf.PI / 2;
                                    break;
                                case UnityEngine.UI.Image.Origin360.Right:
                                    uvangle = 0;
                                    break;
                                case UnityEngine.UI.Image.Origin360.Top:
                                    uvangle = Mathf.PI / 2;
                                    break;
                                case UnityEngine.UI.Image.Origin360.Left:
                                    uvangle = -Mathf.PI;
                                    break;
                            }
                            break;

                    }//end switch

                    // Atan2 returns -π..π. Adding 2π to anything below uvangle puts the angle in
                    // the range from uvangle to uvangle + 2π, so it can be compared with the fill
                    // sweep.
                    var angle = Mathf.Atan2(uv.y, uv.x);
                    if (angle < uvangle) angle += 2 * Mathf.PI;
                    // A clockwise fill covers the end of the sweep and a counter-clockwise fill
                    // covers the start. For example, Radial360 with origin Right,
                    // counter-clockwise, at fillAmount 0.25 hits only when the angle is at most
                    // π/2.
                    isHit = m_Image.fillClockwise ? angle >= uvangle + (deltaAngle * (1 - m_Image.fillAmount)) : angle <= uvangle + (deltaAngle * m_Image.fillAmount);
                }//end radial
                break;

            case UnityEngine.UI.Image.Type.Sliced:
                // The border holds left, bottom, right and top in x, y, z and w. Corners map
                // texel-for-unit, and only the middle band is stretched.
                Vector4 border = m_Sprite.border;
                isHit = true;
                if (normalizedClickedLocation.x < border.x) {
                    textureCoord.x = Mathf.FloorToInt(spriteRect.x + normalizedClickedLocation.x);
                }
                else if (normalizedClickedLocation.x > rect.width - border.z) {
                    // Near the right border, the distance from the rect's right edge is measured
                    // back from the sprite's right edge.
                    textureCoord.x = Mathf.FloorToInt(spriteRect.x + spriteRect.width - (rect.width - normalizedClickedLocation.x));
                }
                else {
                    // The middle is scaled proportionally. For example, a rect 200 wide with
                    // 10-unit side borders and a 40-wide sprite at x 0: a click at 100 gives 10 +
                    // (90 / 180) × 20 = 20.
                    textureCoord.x = Mathf.FloorToInt(spriteRect.x + border.x + ((normalizedClickedLocation.x - border.x) / (rect.width - border.x - border.z)) * (spriteRect.width - border.x - border.z));
                }

                if (normalizedClickedLocation.y < border.y) {
                    textureCoord.y = Mathf.FloorToInt(spriteRect.y + normalizedClickedLocation.y);
                }
                else if (normalizedClickedLocation.y > rect.height - border.w) {
                    textureCoord.y = Mathf.FloorToInt(spriteRect.y + spriteRect.height - (rect.height - normalizedClickedLocation.y));
                }
                else {
                    textureCoord.y = Mathf.FloorToInt(spriteRect.y + border.y + ((normalizedClickedLocation.y - border.y) / (rect.height - border.y - border.w)) * (spriteRect.height - border.y - border.w));
                }
                break;

            default:
                isHit = true;
                // Every other image type treats the sprite as stretched over the whole rect.
                textureCoord = new Vector2Int(Mathf.FloorToInt(spriteRect.x + spriteRect.width * normalizedSpriteCoords.x), Mathf.FloorToInt(spriteRect.y + spriteRect.height * normalizedSpriteCoords.y));
                break;
        }//end switch


        try {

            // A pixel with alpha exactly 0 rejects the hit. For filled images this is combined
            // with the fill test, so both must pass.
            isHit &= m_Sprite.texture.GetPixel((int)textureCoord.x, (int)textureCoord.y).a > 0;

            return isHit;

        }
        catch (UnityException e) {
            // GetPixel throws when the texture is not CPU-readable; the raycast is then refused
            // and the cause is logged.
            Debug.LogError("Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'");
            return false;
        }
    }

	// Use this for initialization
	void Start () {
        // Cached here and used by every later raycast query.
        m_Image = GetComponent<UnityEngine.UI.Image>();

    }
}
