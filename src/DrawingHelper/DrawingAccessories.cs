using UnityEngine;
using System.Collections;
using System;

namespace DrawingHelper {
    /// <summary>
    /// Static helpers that turn string attributes (percentages, hex colours, alignment keywords,
    /// inline font and border tags) into sizes, positions, colours and GUIText settings. They keep
    /// no state between calls.
    /// </summary>
    public class DrawingAccessories {

        // Plane 개체의 너비와 높이를 구함
        public static void GetPlaneSize( string Width, string Height, float BaseWidth, float BaseHeight, out float ResultWidth, out float ResultHeight ) {

            // A bare "%" is read as "100%", so it means the full base size. Width and Height must
            // not be null, because Trim is called on them before anything else.
            if( Height.Trim() == "%" ) Height = "100%";
            if( Width.Trim() == "%" ) Width = "100%";

            string tmpWidth = string.Empty, tmpHeight = string.Empty;

            // 넓이와 높이 무조건 숫자 처리
            if( !float.TryParse( Width, out ResultWidth ) ) {
                // Only the text before the first '%' is parsed, so "50%" becomes 50. If that also
                // fails, TryParse leaves the result at 0. A plain number is also taken as a
                // percentage: with BaseWidth 800, both "50" and "50%" give 400.
                tmpWidth = Width.Split( '%' )[ 0 ];
                float.TryParse( tmpWidth, out ResultWidth );
            }
            if( !float.TryParse( Height, out ResultHeight ) ) {
                tmpHeight = Height.Split( '%' )[ 0 ];
                float.TryParse( tmpHeight, out ResultHeight );
            }
            // X 개체 높이와 넓이 설정
            if( ResultWidth > 0 )
                ResultWidth = BaseWidth * ResultWidth / 100f;
            else
                ResultWidth = 0;         
            // Zero gives 0 on both axes. A negative value is forced to 0 rather than scaled.
            if( ResultHeight >= 0 )
                ResultHeight = BaseHeight * ResultHeight / 100f;
            else
                ResultHeight = 0;
        }

        /// <summary>
        /// TextTag에서 스타일에 따른 Text의 parameter를 설정.
        /// </summary>
        /// <param name="OrginalText">TextTag의(ex: &lt;Text&gt;OrignalText&lt;Text/&gt;) 문자</param>
        /// <param name="DrawingText">ID가 잡혀진 Text Element</param>
        /// <param name="DrawingInstance">ID가 잡혀진 Text의 부모 Element</param>
        /// <param name="FontSize">DrawingInstance의 FontSize</param>
        /// <param name="EditedSetText">Attribute가 적용된 결과의 Text Element</param>
        /// <param name="BorderObjects">BorderWidth에 따라 DrawingText복사된(outline)Text배열</param>
       public static void GetTextWithAttribute( string OrginalText, GameObject DrawingText, GameObject DrawingInstance,
            ref string FontSize, out GameObject EditedSetText, out ArrayList BorderObjects ) {

            // Parsing must run before applying, because SetTextCompressor works only on the parsed
            // text and tag list. FontSize changes only when a font tag carries a size key.
            TextAndAttribute textAndAttribute = GetTagKeyAndValue( OrginalText );
            SetTextCompressor( textAndAttribute, DrawingText, DrawingInstance, ref FontSize, out EditedSetText, out BorderObjects );
       }

        /// <summary>
        /// Text의 overflow를 설정하여 Parameter 설정.
        /// </summary>
        /// <param name="OverText">overflow의 문자</param>
        /// <param name="DrawingText">overflow를 적용시킬 Text Element</param>
        /// <param name="DrawingInstance">ID가 잡혀진 Text의 부모 Element</param>
        /// <param name="EditedSetText">Attribute가 적용된 결과의 Text Element</param>
        public static void GetOverText( string OverText, GameObject DrawingText, GameObject DrawingInstance, out GameObject EditedSetText ) {
            // bPadding sets the tolerance band for "fit". The grow loop stops once the width
            // reaches inset width minus padding, and the shrink loop runs only while the width is
            // above inset width plus padding. With a 100 px inset and padding 10, any width from
            // 90 to 110 is accepted, which keeps the two loops from undoing each other. Text of
            // exactly 20 characters keeps a padding of 0.
            int bPadding = 0;
            if( DrawingText.GetComponent<GUIText>().text.Length < 20 ) {
                bPadding = 10;
            }
            if( DrawingText.GetComponent<GUIText>().text.Length > 20 ) {
                bPadding = 15;
            }

            // Holds the wrapped result for "flowreturn" and "fitreturn". The GUIText itself is
            // used only to measure the line being built.
            string tmpText = string.Empty;
            
            // Text의 Font Size를 기본값으로 설정.
            if( DrawingText.GetComponent<GUIText>().fontSize == 0 )
                DrawingText.GetComponent<GUIText>().fontSize = GetFontSize( null, DrawingInstance.GetComponent<GUITexture>().pixelInset.height );
            // fit이 있을 경우 Font Size를 증감하여 한 줄에 맞춤.
            if( OverText == "fit" && DrawingText.GetComponent<GUIText>().text.Trim() != "" ) {
                // 필요 Font Size를 찾아서 Font Size가 영역보다 작으면 Font Size를 1씩 증가시킴.
                while( DrawingText.GetComponent<GUIText>().GetScreenRect().width < DrawingInstance.GetComponent<GUITexture>().pixelInset.width - bPadding ) DrawingText.GetComponent<GUIText>().fontSize++;
                // 필요 Font Size를 찾아서 Font Size가 영역보다 크면 Font Size를 1씩 감소시킴.
                while( DrawingText.GetComponent<GUIText>().GetScreenRect().width > DrawingInstance.GetComponent<GUITexture>().pixelInset.width + bPadding && DrawingText.GetComponent<GUIText>().fontSize > 1 ) DrawingText.GetComponent<GUIText>().fontSize--;
            // flowreturn는 한 줄에 Text의 Text에 문자 하나, 문자하나에 개행을 추가 해줌. 여기서도 Text의 Font Size는 기본값으로.
            } 
            // The text is cleared so that GetScreenRect measures just the current line. Each
            // character is measured before it is added, so a line can end one character past the
            // limit.
            if( OverText == "flowreturn" ) {
                // Text의 Text값을 앞뒤 공백을 제거하여 복사.
                string returnStr = DrawingText.GetComponent<GUIText>().text.Trim();
                // Text의 Text를 비움.
                DrawingText.GetComponent<GUIText>().text = null;
                // 문자 수 만큼 반복.
                for( int i = 0; i < returnStr.Length; i++ ) {
                    // 최대 Font Size로 만들었을 경우 영역보다 작으면 Text의 Text에 i번째 문자넣고 tmpSourceText에 추가
                    if( DrawingText.GetComponent<GUIText>().GetScreenRect().width < DrawingInstance.GetComponent<GUITexture>().pixelInset.width - 20 ) {
                        // The limit here is a fixed 20 px margin, not bPadding.
                        DrawingText.GetComponent<GUIText>().text += returnStr[ i ];
                        tmpText += returnStr[ i ];
                    // 최대 Font Size로 만들었을 경우 영역보다 크면 \n을 tmpSourceText에 추가. Text의 Text에는 i번째 문자만 넣음.
                    } else {
                        // The character that would not fit starts the next line. The GUIText is
                        // reset to that single character so that measuring restarts from it.
                        tmpText = tmpText + "\n" + returnStr[ i ];
                        DrawingText.GetComponent<GUIText>().text = returnStr[ i ].ToString();
                    }
                }
                // Text의 Text를 빈값 설정
                DrawingText.GetComponent<GUIText>().text = string.Empty;
                // tmpSourceText를 Text의 Text를 삽입
                DrawingText.GetComponent<GUIText>().text = tmpText;
            }
            // fitreturn는 한 줄에 Text의 Text에 문자 하나, 문자하나에 개행을 추가 해줌. 그런 후 Font Size를 조절하여 영역에 맞춤.
            if( OverText == "fitreturn" ) {
                // Text의 Text값을 앞뒤 공백을 제거하여 복사.
                string returnStr = DrawingText.GetComponent<GUIText>().text.Trim();
                // Text의 Text를 비움.
                DrawingText.GetComponent<GUIText>().text = null;
                // 문자 수 만큼 반복.
                for( int i = 0; i < returnStr.Length; i++ ) {
                    // 최대 Font Size로 만들었을 경우 영역보다 작으면 Text의 Text에 i번째 문자넣고 tmpSourceText에 추가
                    if( DrawingText.GetComponent<GUIText>().GetScreenRect().width < DrawingInstance.GetComponent<GUITexture>().pixelInset.width - 20 ) {
                        DrawingText.GetComponent<GUIText>().text += returnStr[ i ];
                        tmpText += returnStr[ i ];
                    // 최대 Font Size로 만들었을 경우 영역보다 크면 \n을 tmpSourceText에 추가. Text의 Text에는 i번째 문자만 넣음.
                    } else {
                        tmpText = tmpText + "\n" + returnStr[ i ];
                        DrawingText.GetComponent<GUIText>().text = returnStr[ i ].ToString();
                    }
                }
                // Text의 Text를 tmpSourceText을 삽입
                DrawingText.GetComponent<GUIText>().text = tmpText;
                // Text의 Text를 개행으로 만들었기 때문에 Font Size가 문제가 됨으로 Font Size를 조정함.
                // Text의 영역이 DrawingInstance의 영역보다 크면 Font Size를 1씩 감소.
                if( DrawingText.GetComponent<GUIText>().GetScreenRect().height > DrawingInstance.GetComponent<GUITexture>().pixelInset.height )
                    // Text의 영역이 Font Size가 조절되어 DrawingInstance의 영역과 같거나 작으면 종료.
                    while( DrawingText.GetComponent<GUIText>().GetScreenRect().height > DrawingInstance.GetComponent<GUITexture>().pixelInset.height - bPadding && DrawingText.GetComponent<GUIText>().fontSize > 1 ) DrawingText.GetComponent<GUIText>().fontSize--;
            }
            // Font Size 오류 시 기본 설정
            if( DrawingText.GetComponent<GUIText>().fontSize <= 0 ) {
                // This runs only if the size is still zero or negative after the steps above. It
                // grows the size until the width reaches the inset width minus padding.
                while( DrawingText.GetComponent<GUIText>().GetScreenRect().width < DrawingInstance.GetComponent<GUITexture>().pixelInset.width - bPadding )
                    DrawingText.GetComponent<GUIText>().fontSize++;
            }

            // The same object that was passed in is returned after being changed in place.
            EditedSetText = DrawingText;
        }

        /// <summary>
        /// border Element의 Attribute를 DrawingText Element에 적용시킴.
        /// </summary>
        /// <param name="BorderObjects">border Element의 배열</param>
        /// <param name="DrawingText">Text등이 설정된 Text Element</param>
        public static void EffectToBorderElement( ArrayList BorderObjects, GameObject DrawingText ) {
            // DrawingText의 필요 설정 값.
            string Text = DrawingText.GetComponent<GUIText>().text;
            // These settings are read before the null check below, so DrawingText must carry a
            // GUIText even when BorderObjects is null.
            int Font_Size = DrawingText.GetComponent<GUIText>().fontSize;
            // X and Y stay 0, because each copy is placed by the pixelOffset set when it was
            // created. Z is offset by 0.00001 from the main text so the copies sort apart from it.
            float ResultX = 0f, ResultY = 0f; Vector3 Pos = new Vector3( ResultX, ResultY, DrawingText.transform.position.z - .00001f );
            TextAlignment Alignment = DrawingText.GetComponent<GUIText>().alignment;
            TextAnchor Anchor = DrawingText.GetComponent<GUIText>().anchor;
            Font Font = DrawingText.GetComponent<GUIText>().font;
            bool Enabled = DrawingText.GetComponent<GUIText>().enabled;

            // With no list, nothing is copied and the method just returns.
            if( BorderObjects == null ) return;
            foreach( GameObject obj in BorderObjects ) {
                obj.transform.localScale = Vector3.zero;
                obj.GetComponent<GUIText>().text = Text;
                obj.GetComponent<GUIText>().fontSize = Font_Size;
                // A font is copied only when the main text has one. Setting material to null makes
                // the copy use that font's own material, so its colour comes from the
                // GUIText.color set when it was created.
                if( Font != null ) {
                    obj.GetComponent<GUIText>().font = Font;
                    obj.GetComponent<GUIText>().material = null;
                }
                obj.GetComponent<GUIText>().alignment = Alignment;
                obj.GetComponent<GUIText>().anchor = Anchor;
                obj.transform.position = Pos;
                // Copies follow the main text's enabled state, so a hidden text also hides its
                // outline.
                obj.GetComponent<GUIText>().enabled = Enabled;
            }
        } 

        /// <summary>
        /// FontSize Parameter에 에 대한 Font Size를 리턴.
        /// </summary>
        /// <param name="sFontSize">검사할 FontSize Parameter</param>
        /// <param name="BaseHeight">DrawingInstance의 높이</param>
        public static int GetFontSize( string sFontSize, float BaseHeight ) {
            // The result is always a pixel size. Zero or less is treated as "not set" and replaced
            // by the fallback below.
            int tmpFontSize = 0;

            if( !string.IsNullOrEmpty( sFontSize ) ) {
                if( sFontSize.IndexOf( '%' ) != -1 ) {
                    sFontSize = sFontSize.Substring( 0, sFontSize.IndexOf( '%' ) );
                    int.TryParse( sFontSize, out tmpFontSize );
                    // 10 is taken off the height so the text stays inside its bounds. For example,
                    // "50%" with BaseHeight 110 gives (110 − 10) × 50 / 100 = 50. Convert.ToInt16
                    // rounds to the nearest value and throws OverflowException outside the Int16
                    // range.
                    tmpFontSize = System.Convert.ToInt16( ( BaseHeight - 10 ) * tmpFontSize / 100f ); // 값 - 10은 바운더리를 넘어가지 않기 위해서 10을 빼줌
                } else if( sFontSize.IndexOf( '*' ) != -1 ) {
                    // Any value containing '*' ignores its digits and uses BaseHeight / 18. For
                    // example, 180 gives 10.
                    tmpFontSize = System.Convert.ToInt16( BaseHeight / 18 ); // 값 / 18은 바운더리(부모 영역) 안에 들어가기 위해 반드시 필요함
                }
                else {
                    // A plain integer is used as a pixel size. A value such as "12.5" fails to
                    // parse, stays 0, and falls through to the fallback.
                    int.TryParse( sFontSize, out tmpFontSize );
                }
            }
            else {
                tmpFontSize = System.Convert.ToInt16( BaseHeight / 18 );
            }
            // Negative percentage results, which happen when BaseHeight is under 10, also land
            // here. When BaseHeight is under 10, BaseHeight / 18 rounds to 0, so 0 can still be
            // returned.
            if( tmpFontSize <= 0 ) {
                tmpFontSize = System.Convert.ToInt16( BaseHeight / 18 );
            }

            return tmpFontSize;
        }

        /// <summary>
        /// &lt;Text&gt;안에 Tag유무에 따라 Tag와 Value(Style에 적용시킬) 설정
        /// </summary>
        /// <param name="textAndAttribute">TextString을 분석하여 Text에 대한 Attribute 설정</param>
        /// <param name="SetText">ID(Element)가 설정된 Text Element</param>
        /// <param name="DrawingInstance">ID가 설정된 Text Element의 부모 Element</param>
        /// <param name="FontSize">Text의 FontSize</param>
        /// <param name="EditedSetText">Text가 수정된 Text Element</param>
        /// <param name="BorderObjects">BorderWidth에 따라 DrawingText복사된(outline)Text배열</param>
        public static void SetTextCompressor( TextAndAttribute textAndAttribute, GameObject SetText,
            GameObject DrawingInstance, ref string FontSize, out GameObject EditedSetText, out ArrayList BorderObjects ) {

            // R, G and B start at 225 and are shared by every tag in the loop. A channel set in an
            // earlier font or border tag carries over into later ones. Colours built from r/g/b
            // keys get alpha 225.
            Color DColor = new Color32( 0, 0, 0, 40 ); byte R = 225, G, B; G = B = R;
            // A new list is made on every call. It stays empty unless a border tag has a width
            // key.
            BorderObjects = new ArrayList();

            // The plain text is set before the tags so that size changes and border copies apply
            // to the final string.
            SetText.GetComponent<GUIText>().text = textAndAttribute.Text;
            // Tags are applied in the order they were parsed, and a later key overwrites an
            // earlier one of the same kind.
            for( int i = 0; i < textAndAttribute.Tags.Count; i++ ) {
                string tag = textAndAttribute.Tags[ i ].TagName;
                // <font>에 대한 설정. name, size, color 설정 할 수 있음.  
                if( tag == "font" ) {
                    // <font>의 Key와 Value의 개수만큼 반복
                    for( int j = 0; j < textAndAttribute.Tags[ i ].Key.Count; j++ ) {
                        string key = textAndAttribute.Tags[ i ].Key[ j ];
                        string value = textAndAttribute.Tags[ i ].Value[ j ];
                        if( key == "name" || key == "face" ) {
                            // The font is loaded from Resources/Fonts by the given name. A name
                            // with no matching asset sets the font to null.
                            Font _font = ( Font )Resources.Load( "Fonts/" + value );
                            SetText.GetComponent<GUIText>().font = _font;
                        }
                        if( key == "size" ) {
                            SetText.GetComponent<GUIText>( ).fontSize = GetFontSize( value, DrawingInstance.GetComponent<GUITexture>( ).pixelInset.height );
                            // The raw attribute string is passed back through FontSize, not the
                            // computed pixel size.
                            FontSize = value;
                        }
                        else {
                            if( key == "color" ) {
                                // GetColor returns Color.clear for "transparent" and for anything
                                // it cannot parse. Both cases become white here.
                                if( GetColor( value ) == Color.clear ) {
                                    SetText.GetComponent<GUIText>().material.color = Color.white;
                                } else {
                                    SetText.GetComponent<GUIText>().material.color = GetColor( value );
                                }
                            }

                            if( key == "r" ) {
                                float tmpColor = 0;
                                float.TryParse( value, out tmpColor );
                                // r, g and b are fractions from 0 to 1, and values above 1 are
                                // clamped to 1. For example, "0.5" gives 255 × 0.5 = 127.5, which
                                // the byte cast turns into 127.
                                if(tmpColor > 1) tmpColor = 1; // 1보다 크면 1로,  
                                tmpColor = 255 * tmpColor / 1;
                                R = ( byte )tmpColor;
                                DColor = new Color32( R, G, B, 225 );
                                SetText.GetComponent<GUIText>().material.color = DColor;
                            }
                            if( key == "g" ) {
                                float tmpColor = 0;
                                float.TryParse( value, out tmpColor );
                                if( tmpColor > 1 ) tmpColor = 1; // 1보다 크면 1로,  
                                tmpColor = 255 * tmpColor / 1;
                                G = ( byte )tmpColor;
                                DColor = new Color32( R, G, B, 225 );
                                SetText.GetComponent<GUIText>().material.color = DColor;
                            }
                            if( key == "b" ) {
                                float tmpColor = 0;
                                float.TryParse( value, out tmpColor );
                                if( tmpColor > 1 ) tmpColor = 1; // 1보다 크면 1로,  
                                tmpColor = 255 * tmpColor / 1;
                                B = ( byte )tmpColor;
                                DColor = new Color32( R, G, B, 225 );
                                SetText.GetComponent<GUIText>().material.color = DColor;
                            }
                        }
                    }
                }

                // Border 설정
                if( tag == "border" ) {
                    // Black is used unless a colour key comes before the width key.
                    Color BorderColor = Color.black;
                    // <border>의 Key와 Value의 수만큼 반복하여 BorderColor, 복사 개수 설정.
                    for( int j = 0; j < textAndAttribute.Tags[ i ].Key.Count; j++ ) {
                        string key = textAndAttribute.Tags[ i ].Key[ j ];
                        string value = textAndAttribute.Tags[ i ].Value[ j ];
                        // Order matters. Copies take BorderColor when they are created, so any
                        // colour key placed after "width" has no effect on copies already made.
                        if( key == "color" ) {
                            BorderColor = GetColor( value );
                        }
                        if( key == "r" ) {
                            float tmpColor = 0;
                            float.TryParse( value, out tmpColor );
                            if( tmpColor > 1 ) tmpColor = 1;
                            tmpColor = 255 * tmpColor / 1;
                            R = ( byte )tmpColor;
                            BorderColor = new Color32( R, G, B, 225 );
                        }
                        if( key == "g" ) {
                            float tmpColor = 0;
                            float.TryParse( value, out tmpColor );
                            if( tmpColor > 1 ) tmpColor = 1;
                            tmpColor = 255 * tmpColor / 1;
                            G = ( byte )tmpColor;
                            BorderColor = new Color32( R, G, B, 225 );
                        }
                        if( key == "b" ) {
                            float tmpColor = 0;
                            float.TryParse( value, out tmpColor );
                            if( tmpColor > 1 ) tmpColor = 1;
                            tmpColor = 255 * tmpColor / 1;
                            B = ( byte )tmpColor;
                            BorderColor = new Color32( R, G, B, 225 );
                        }
                        if( key == "width" ) {
                            int width = 0;
                            // A width that is not an integer becomes 1. A width of 0 or less
                            // creates no copies.
                            if( !int.TryParse( value, out width ) ) width = 1;
                            // Offsets are measured from the main text's pixelOffset at the moment
                            // this tag is processed.
                            float baseX = SetText.GetComponent<GUIText>().pixelOffset.x;
                            float baseY = SetText.GetComponent<GUIText>().pixelOffset.y;

                            // Border Width보다 큰 옆을 복사함
                            for( int k = 0; k < width; k++ ) {
                                // 복사되는 Text의 이름으로 Border개체 배열에 넣어둠
                                GameObject LG = new GameObject( SetText.name + ":outline" );
                                LG.AddComponent<GUIText>( );
                                // The colour is set on the GUIText rather than its material. This
                                // is the value that survives when EffectToBorderElement later sets
                                // the material to null.
                                LG.GetComponent<GUIText>( ).color = BorderColor;
                                GameObject RG = new GameObject( SetText.name + ":outline" );
                                RG.AddComponent<GUIText>( );
                                RG.GetComponent<GUIText>( ).color = BorderColor;
                                GameObject TG = new GameObject( SetText.name + ":outline" );
                                TG.AddComponent<GUIText>( );
                                TG.GetComponent<GUIText>( ).color = BorderColor;
                                GameObject BG = new GameObject( SetText.name + ":outline" );
                                BG.AddComponent<GUIText>( );
                                BG.GetComponent<GUIText>( ).color = BorderColor;

                                // 이전 위치에 오른쪽, 위쪽, 왼쪽, 아래쪽에 복사된 Border개체을 위치시킴, BorderWidth의 횟수만큼 반복하여 BorderWidth개를 만들어 둠.
                                int R1 = k + 1;
                                // Ring k puts four copies at distance k + 1 along the axes. The
                                // inner loop then adds 8k more, so a width of w gives 4·w² copies
                                // in total (for example, 16 for a width of 2). Offsets where |dx|
                                // equals |dy| are never produced.
                                LG.GetComponent<GUIText>().pixelOffset = new Vector2( baseX + R1, baseY );
                                TG.GetComponent<GUIText>().pixelOffset = new Vector2( baseX, baseY + R1 );
                                RG.GetComponent<GUIText>().pixelOffset = new Vector2( baseX - R1, baseY );
                                BG.GetComponent<GUIText>().pixelOffset = new Vector2( baseX, baseY - R1 );

                                // Border 수정을 금지 시킴.
                                LG.hideFlags = HideFlags.HideAndDontSave;
                                // HideAndDontSave keeps the copies out of the hierarchy and out of
                                // saved scenes, and they are not cleaned up on scene change.
                                // Whoever holds BorderObjects has to destroy them.
                                TG.hideFlags = HideFlags.HideAndDontSave;
                                RG.hideFlags = HideFlags.HideAndDontSave;
                                BG.hideFlags = HideFlags.HideAndDontSave;

                                // Border 개체로 배열에 삽입.
                                BorderObjects.Add( LG );
                                BorderObjects.Add( TG );
                                BorderObjects.Add( RG );
                                BorderObjects.Add( BG );

                                // For ring k this runs k times, so the first ring gets only the
                                // four axis copies.
                                for( int l = 0; l < k; l++ ) {
                                    // 이전에 만들어진 BorderWidth보다 큰 Border의 위치를 13시, 11시, 오른쪽, 위, 아래, 왼쪽, 7시, 5시에 복사된 Border 개체를 위치시킴, Border 폭만큼 횟수 반복
                                    GameObject RT = new GameObject( SetText.name + ":outline" );
                                    RT.AddComponent<GUIText>( );
                                    RT.GetComponent<GUIText>( ).color = BorderColor;
                                    GameObject TR = new GameObject( SetText.name + ":outline" );
                                    TR.AddComponent<GUIText>( );
                                    TR.GetComponent<GUIText>( ).color = BorderColor;
                                    GameObject RU = new GameObject( SetText.name + ":outline" );
                                    RU.AddComponent<GUIText>( );
                                    RU.GetComponent<GUIText>( ).color = BorderColor;
                                    GameObject LT = new GameObject( SetText.name + ":outline" );
                                    LT.AddComponent<GUIText>( );
                                    LT.GetComponent<GUIText>( ).color = BorderColor;
                                    GameObject TL = new GameObject( SetText.name + ":outline" );
                                    TL.AddComponent<GUIText>( );
                                    TL.GetComponent<GUIText>( ).color = BorderColor;
                                    GameObject RB = new GameObject( SetText.name + ":outline" );
                                    RB.AddComponent<GUIText>( );
                                    RB.GetComponent<GUIText>( ).color = BorderColor;
                                    GameObject BR = new GameObject( SetText.name + ":outline" );
                                    BR.AddComponent<GUIText>( );
                                    BR.GetComponent<GUIText>( ).color = BorderColor;
                                    GameObject BL = new GameObject( SetText.name + ":outline" );
                                    BL.AddComponent<GUIText>( );
                                    BL.GetComponent<GUIText>( ).color = BorderColor;

                                    // 이전에 만들어진 위치 기준으로 Border개체들을 위치시킴.
                                    int R2 = l + 1;
                                    // Each pair sets one coordinate to ±(k + 1) and the other to
                                    // ±(l + 1). This fills the sides of the square ring between
                                    // the axis copies and the corners.
                                    RT.GetComponent<GUIText>().pixelOffset = new Vector2( baseX - R1, baseY + R2 );
                                    TR.GetComponent<GUIText>().pixelOffset = new Vector2( baseX + R2, baseY - R1 );
                                    RU.GetComponent<GUIText>().pixelOffset = new Vector2( baseX + R1, baseY + R2 );
                                    LT.GetComponent<GUIText>().pixelOffset = new Vector2( baseX + R2, baseY + R1 );
                                    TL.GetComponent<GUIText>().pixelOffset = new Vector2( baseX - R1, baseY - R2 );
                                    RB.GetComponent<GUIText>().pixelOffset = new Vector2( baseX - R2, baseY - R1 );
                                    BR.GetComponent<GUIText>().pixelOffset = new Vector2( baseX + R1, baseY - R2 );
                                    BL.GetComponent<GUIText>().pixelOffset = new Vector2( baseX - R2, baseY + R1 );

                                    // Border 수정을 금지 시킴.
                                    RT.hideFlags = HideFlags.HideAndDontSave;
                                    TR.hideFlags = HideFlags.HideAndDontSave;
                                    RU.hideFlags = HideFlags.HideAndDontSave;
                                    LT.hideFlags = HideFlags.HideAndDontSave;
                                    TL.hideFlags = HideFlags.HideAndDontSave;
                                    RB.hideFlags = HideFlags.HideAndDontSave;
                                    BR.hideFlags = HideFlags.HideAndDontSave;
                                    BL.hideFlags = HideFlags.HideAndDontSave;

                                    // Border 개체로 배열에 삽입.
                                    BorderObjects.Add( RT );
                                    BorderObjects.Add( TR ); 
                                    BorderObjects.Add( RU ); 
                                    BorderObjects.Add( LT );
                                    BorderObjects.Add( TL );
                                    BorderObjects.Add( RB );
                                    BorderObjects.Add( BR );
                                    BorderObjects.Add( BL );
                                }
                            }
                        }
                    }
                }
            }

            EditedSetText = SetText;
        }

        /// <summary>
        /// Text를 테두리(BorderWidth)만큼 구성하기 위해 SourceText를 복제하여 배열로 출력
        /// </summary>
        /// <param name="BorderWidth">테두리 굵기</param>
        /// <param name="BaseName">복제할 Object의 이름</param>
        /// <param name="BaseX">Copy할 Object의 x축</param>
        /// <param name="BaseY">Copy할 Object의 y축</param>
        /// <param name="BorderColor">Copy할 Border의 색상</param>
       public static ArrayList CreateBorderObject( int BorderWidth, string BaseName,
                                                    float BaseX, float BaseY, Color BorderColor ) {
            // A BorderWidth of 0 or less returns an empty list.
            ArrayList Result = new ArrayList();
            // Color.clear, which is what GetColor returns on failure, is replaced by black.
            if( BorderColor == Color.clear )
                BorderColor = Color.black;

            // Border Width보다 큰 옆을 복사함
            for( int i = 0; i < BorderWidth; i++ ) {
                // 복사되는 Text의 이름으로 Border개체 배열에 넣어둠
                GameObject LG = new GameObject( BaseName + ":outline" );
                LG.AddComponent<GUIText>();
                // Unlike the border tag in SetTextCompressor, the colour here is set through the
                // material.
                LG.GetComponent<GUIText>().material.color = BorderColor;
                GameObject RG = new GameObject( BaseName + ":outline" );
                RG.AddComponent<GUIText>();
                RG.GetComponent<GUIText>().material.color = BorderColor;
                GameObject TG = new GameObject( BaseName + ":outline" );
                TG.AddComponent<GUIText>();
                TG.GetComponent<GUIText>().material.color = BorderColor;
                GameObject BG = new GameObject( BaseName + ":outline" );
                BG.AddComponent<GUIText>();
                BG.GetComponent<GUIText>().material.color = BorderColor;

                // 이전 위치에 오른쪽, 위쪽, 왼쪽, 아래쪽에 복사된 Border개체을 위치시킴, BorderWidth의 횟수만큼 반복하여 BorderWidth개를 만들어 둠.
                int R = i + 1;
                // The layout matches the width key in SetTextCompressor. There are four axis
                // copies per ring plus eight per inner step, giving 4·BorderWidth² objects, and
                // none on the exact diagonals.
                LG.GetComponent<GUIText>().pixelOffset = new Vector2( BaseX + R, BaseY );
                TG.GetComponent<GUIText>().pixelOffset = new Vector2( BaseX, BaseY + R );
                RG.GetComponent<GUIText>().pixelOffset = new Vector2( BaseX - R, BaseY );
                BG.GetComponent<GUIText>().pixelOffset = new Vector2( BaseX, BaseY - R );

                // Border 개체로 배열에 삽입.
                Result.Add( LG );
                Result.Add( TG );
                Result.Add( RG );
                Result.Add( BG );

                // Border 수정을 금지 시킴.
                LG.hideFlags = HideFlags.HideAndDontSave;
                TG.hideFlags = HideFlags.HideAndDontSave;
                RG.hideFlags = HideFlags.HideAndDontSave;
                BG.hideFlags = HideFlags.HideAndDontSave;

                // These copies are added to Result before their hideFlags are set. That order
                // makes no difference to what is returned.
                for( int j = 0; j < i; j++ ) {
                    // 이전에 만들어진 BorderWidth보다 큰 Border의 위치를 13시, 11시, 오른쪽, 위, 아래, 왼쪽, 7시, 5시에 복사된 Border 개체를 위치시킴, Border 폭만큼 횟수 반복
                    GameObject RT = new GameObject( BaseName + ":outline" );
                    RT.AddComponent<GUIText>();
                    RT.GetComponent<GUIText>().material.color = BorderColor;
                    GameObject TR = new GameObject( BaseName + ":outline" );
                    TR.AddComponent<GUIText>();
                    TR.GetComponent<GUIText>().material.color = BorderColor;
                    GameObject RU = new GameObject( BaseName + ":outline" );
                    RU.AddComponent<GUIText>();
                    RU.GetComponent<GUIText>().material.color = BorderColor;
                    GameObject LT = new GameObject( BaseName + ":outline" );
                    LT.AddComponent<GUIText>();
                    LT.GetComponent<GUIText>().material.color = BorderColor;
                    GameObject TL = new GameObject( BaseName + ":outline" );
                    TL.AddComponent<GUIText>();
                    TL.GetComponent<GUIText>().material.color = BorderColor;
                    GameObject RB = new GameObject( BaseName + ":outline" );
                    RB.AddComponent<GUIText>();
                    RB.GetComponent<GUIText>().material.color = BorderColor;
                    GameObject BR = new GameObject( BaseName + ":outline" );
                    BR.AddComponent<GUIText>();
                    BR.GetComponent<GUIText>().material.color = BorderColor;
                    GameObject BL = new GameObject( BaseName + ":outline" );
                    BL.AddComponent<GUIText>();
                    BL.GetComponent<GUIText>().material.color = BorderColor;

                    // 이전에 만들어진 위치 기준으로 Border개체들을 위치시킴.
                    int R2 = j + 1;
                    RT.GetComponent<GUIText>().pixelOffset = new Vector2( BaseX - R, BaseY + R2 );
                    TR.GetComponent<GUIText>().pixelOffset = new Vector2( BaseX + R2, BaseY - R );
                    RU.GetComponent<GUIText>().pixelOffset = new Vector2( BaseX + R, BaseY + R2 );
                    LT.GetComponent<GUIText>().pixelOffset = new Vector2( BaseX + R2, BaseY + R );
                    TL.GetComponent<GUIText>().pixelOffset = new Vector2( BaseX - R, BaseY - R2 );
                    RB.GetComponent<GUIText>().pixelOffset = new Vector2( BaseX - R2, BaseY - R );
                    BR.GetComponent<GUIText>().pixelOffset = new Vector2( BaseX + R, BaseY - R2 );
                    BL.GetComponent<GUIText>().pixelOffset = new Vector2( BaseX - R2, BaseY + R );

                    // Border 개체로 배열에 삽입.
                    Result.Add( RT );
                    Result.Add( TR );
                    Result.Add( RU );
                    Result.Add( LT );
                    Result.Add( TL );
                    Result.Add( RB );
                    Result.Add( BR );
                    Result.Add( BL );

                    // Border 수정을 금지 시킴.
                    RT.hideFlags = HideFlags.HideAndDontSave;
                    TR.hideFlags = HideFlags.HideAndDontSave;
                    RU.hideFlags = HideFlags.HideAndDontSave;
                    LT.hideFlags = HideFlags.HideAndDontSave;
                    TL.hideFlags = HideFlags.HideAndDontSave;
                    RB.hideFlags = HideFlags.HideAndDontSave;
                    BR.hideFlags = HideFlags.HideAndDontSave;
                    BL.hideFlags = HideFlags.HideAndDontSave;
                }
            }
            return Result;
        }

        /// <summary>
        /// 색상에 대한 Text의 Material에 사용하기 위해 Color값 리턴.
        /// </summary>
        /// <param name="R">R 값</param>
        /// <param name="G">G 값</param>
        /// <param name="B">B 값</param>
        /// <returns>정상일 때 Color값, 오류일 때 default 값</returns>
        private static Color GetColorForText( string R, string G, string B ) {
            // Material Color의 최대값은 1. Color 값의 최대는 255. 255*최대값/1
            Color DColor = new Color32( 0, 0, 0, 40 ); byte R1 = 225, G1 = R1, B1 = R1;

            // The loop sets the three channels in turn. Each one keeps 225 until its own pass, and
            // alpha is 225. For example, "1", "0.5", "0" give (255, 127, 0, 225).
            for( int i = 0; i < 3; i++ ) { // i = 0 : R, i = 1 : G, i = 2 : B 
                if( i == 0 ) {
                    // Inputs must be numbers from 0 to 1. float.Parse throws FormatException on
                    // text it cannot read, and nothing here clamps the value.
                    float tmpColor = float.Parse( R );
                    tmpColor = 255 * tmpColor / 1;
                    R1 = ( byte )tmpColor;
                    DColor = new Color32( R1, G1, B1, 225 );
                }
                if( i == 1 ) {
                    float tmpColor = float.Parse( G );
                    tmpColor = 255 * tmpColor / 1;
                    G1 = ( byte )tmpColor;
                    DColor = new Color32( R1, G1, B1, 225 );
                }
                if( i == 2 ) {
                    float tmpColor = float.Parse( B );
                    tmpColor = 255 * tmpColor / 1;
                    B1 = ( byte )tmpColor;
                    DColor = new Color32( R1, G1, B1, 225 );
                }
            }
            return DColor;
        }

        /// <summary>
        /// Text내의 TextString에 대한 Tag와 Value 값을 설정
        /// </summary>
        /// <param name="TextWithString">Style Tag가 포함된 &lt;Text&gt; 문자</param>
        /// <returns>Tag와 Value들의 설정 ttributeOfText(Struct) 값</returns>
        private static TextAndAttribute GetTagKeyAndValue( string TextWithString ) {
            // nPos is reused for every search below. It is read right after each IndexOf, so its
            // earlier values do not matter.
            int nPos = -1;
            TextAndAttribute tAA = new TextAndAttribute();

            // <br> </br>은 무조건 Text의 개행으로 바꿈.
            string[] tmpStr = { "<br>" };
            // Count is the number of "<br>" occurrences, which the Split length minus one gives
            // directly.
            int Count = TextWithString.Split( tmpStr, StringSplitOptions.None ).Length - 1;
            if( Count > 0 ) {
                for( int i = 0; i < Count; i++ ) {
                    // Each pass turns the first "<br>" into a newline and removes the first
                    // "</br>" found anywhere. For example, "a<br>b</br>c" becomes "a\nbc".
                    if( ( nPos = TextWithString.IndexOf( "<br>" ) ) != -1 ) {
                        TextWithString = TextWithString.Remove( nPos, 4 ); TextWithString = TextWithString.Insert( nPos, "\n" );
                        if( ( nPos = TextWithString.IndexOf( "</br>" ) ) != -1 ) TextWithString = TextWithString.Remove( nPos, 5 );
                    }
                }
            }

            // Tag가 있는지 검사. font
            bool isFontTag = false, isBorderTag = false;
            // A tag counts only when its closing form is present. An opening "<font ...>" without
            // "</font>" leaves the whole string as plain text, brackets included.
            if( ( nPos = TextWithString.IndexOf( "</font>" ) ) != -1 )
                isFontTag = true;
            // Tag가 있는지 검사. border
            if( ( nPos = TextWithString.IndexOf( "</border>" ) ) != -1 )
                isBorderTag = true;

            // Tag가 없을 시 Text
            if( !( isBorderTag || isFontTag ) ) {
                // With no tags, the text is returned exactly as the br pass left it, without
                // trimming.
                tAA.Text = TextWithString;
                return tAA; }

            // Tag가 있을 시
            // Tag값 배열
            string[] tmp = { "font", "border" };
            // &lt;Font face="궁서체"&gt;2000&lt;/Font&gt;   => 답 : < , Font face="궁서체", "gt;2000", "/Font", "gt;"
            // 위와 같이 "<, gt;"단위로 나눠짐. 그러므로 항상 참값은 배열의 가운데 있음.
            string[] className = TextWithString.Split( '>' ); int length = ( className.Length - 1 ) / 2;
            // value is shared across all keys and tags. When a key has no closing quote, it keeps
            // whatever value was read before it.
            string value = string.Empty;

            // Splitting on '>' puts the tags in the first half and the text at index length. For
            // example, "<border width='1'><font color='#FF0000'>Hi</font></border>" gives five
            // parts and length 2. Parts 0 and 1 are the tags, and part 2, "Hi</font", holds the
            // text.
            for( int i = 0; i < length; i++ ) {
                Tag tag = new Tag();

                // The trimmed value is written back into the array, so later reads of className[i]
                // see it trimmed.
                className[ i ] = className[ i ].Trim();
                
                // "font" is searched before "border", and the first match wins. The tag name is
                // taken from where that word starts, so any text before it is ignored.
                for(int j = 0; j < tmp.Length; j ++) {
                    if( ( nPos = className[ i ].IndexOf( tmp[ j ] ) ) != -1 ) break;
                }
                // nPos is -1 here only if neither word was found. Such a part is skipped and no
                // tag is recorded for it.
                if( nPos == -1 ) continue;
                string tmpClassName = className[ i ].Substring( nPos ).Trim();

                // Tag 설정
                if( ( nPos = tmpClassName.IndexOf( ' ' ) ) > -1 ) {
                    // The tag name ends at the first space. A tag with no space has no attributes.
                    string Element = tmpClassName.Substring( 0, nPos ).Trim();
                    tag.TagName = Element;
                }
                else {
                    tag.TagName = tmpClassName.Trim();
                }

                // Tag 이름 뒤에 있는 Style Value
                if( ( nPos = tmpClassName.IndexOf( ' ' ) ) > -1 ) {
                    // What is left after the name is the attribute list, for example "size='20'
                    // color='#FF0000'".
                    tmpClassName = tmpClassName.Substring( nPos ).Trim();
                }
                else {
                    tmpClassName = string.Empty;
                }

                // <font face="궁서체">
                // < , Font face="궁서체"
                // < , font,      face="궁서체"
                // < , font,      face,     "궁서체
                string[] attribute = tmpClassName.Split( '=' ); int attributeLength = attribute.Length - 1;
                // < , font,      face , "궁서체 = 은 짝이 일치해야함, 그러므로 배열 개수 1 뺌.
                for( int j = 0; j < attributeLength; j++ ) {
                    string name = string.Empty;

                    // The key is everything before the first '=' of the remaining attributes.
                    if( ( nPos = tmpClassName.IndexOf( '=' ) ) > -1) {
                        name = tmpClassName.Substring( 0, nPos ).Trim();
                    } else {
                        name = string.Empty;
                    }
                    tag.Key.Add(name);

                    // Key = "Value", name = "Value"를 class로커버한 후 name을 제거하고 " = " 제거, " = "이 없으면 최종값
                    // Key값의 Value를 추출하는 루틴
                    // " = "제거
                    string tmpAttribute = tmpClassName.Substring( tmpClassName.IndexOf( '\'' ) + 1).Trim();
                    // #FFFFFF'gt;아무 Text
                    // "'" 에 대해 검색. 발견할 시 '하나만 제거
                    if( ( nPos = tmpAttribute.IndexOf( '\'' ) ) > -1 ) {
                        // Values must be in single quotes. For "size='20' color='#FF0000'", the
                        // first pass reads key "size" and value "20", and leaves "color='#FF0000'"
                        // for the next pass.
                        value = tmpAttribute.Substring( 0, nPos ).Trim();
                    }

                    // Font Color="#FFFFFF" '>아무 Text => #FFFFFF'>아무 Text => #FFFFFF
                    // ' 2개등 잘못된 구분 '로 인해 Text의 Key값이 null가 될 경우 
                    // Font Family='Gungsuh' >아무 Text => #FFFFFF'Gungsuh' >아무 Text => #FFFFFF'Gungsuh' => "ERR"
                    // Color 의 경우는 디자인에 안 될 시 흰 색으로 출력
                    if( ( string.IsNullOrEmpty( value ) && name == "color" ) ) value = "#FFFFFF";

                    // Tag의 Value에 값(ex: 궁서체 =  "Gungsuh")을 입력
                    tag.Value.Add( value );

                    // \'> 뒤에 있는 Text
                    tmpClassName = tmpAttribute.Substring( tmpAttribute.IndexOf( '\'' ) + 1).Trim();
                    // A tag is added only once its attribute text is fully used up. A tag with no
                    // '=' is never added, and neither is one with text left after its last quoted
                    // value.
                    if( string.IsNullOrEmpty( tmpClassName ) )
                        // Tag의 모든 값들을 입력(name, value)
                        tAA.Tags.Add( tag );

                }

               // Everything from the first '<' of the text part onward is dropped. For example,
               // "Hi</font" becomes "Hi".
               string tmpText = className[ length ].Trim();
                if( tmpText.IndexOf( '<' ) == -1 )
                    // Text에 대한 Text 값을 출력. "<'" 등이 없다는 것은 오류
                    tAA.Text = tmpText.Trim();
                else
                    // Text에 대한 Text 값을 출력. "<'" 등을 발견 시 앞에 Text만 채택하고 뒤에 Text는 무시
                    tAA.Text = tmpText.Substring( 0, tmpText.IndexOf( '<' ) ).Trim();
            }
            return tAA;
        }

        /// <summary>
        /// 문자의 색상을 Color 형식으로 변경
        /// </summary>
        /// <param name="Color">문자열 색상</param>
        /// <returns>Text에 사용하는 Color</returns>
        public static Color GetColor( string Color ) {
            // Color.clear is returned for "transparent", for strings that are not exactly '#' plus
            // six characters, and for bad hex digits. Callers cannot tell these cases apart. Null
            // input throws when Length is read.
            Color DColor = new Color32( 0, 0, 0, 40 );
            if( Color == "transparent" ) {
                DColor = UnityEngine.Color.clear;
            } else if( Color.Length == 7 && Color[ 0 ] == '#' ) {
                // 문자열 Color가 7 위치의 값이 #일 때
                // #FF44DD 등의 값을 
                // #FF -> FF를 추출
                // #FF44 -> 44를 추출
                // #FFDD -> DD를 추출하여
                // Byte 값으로 컨버터하여 Color에 저장함.
                string R = Color.Substring( 1, 2 );
                // The three two-digit pairs after '#' are red, green and blue. For example,
                // "#FF8000" gives (255, 128, 0) with alpha 255.
                string G = Color.Substring( 3, 2 );
                string B = Color.Substring( 5, 2 );

                try {
                    // Convert.ToByte with base 16 throws FormatException on digits that are not
                    // hex. That exception is caught below and becomes Color.clear.
                    byte R_value = Convert.ToByte( R, 16 ), G_value = Convert.ToByte( G, 16 ), B_value = Convert.ToByte( B, 16 );
                    DColor = new Color32( R_value, G_value, B_value, 255 );
                } catch( System.FormatException e ) {
                    TError.Log( string.Format( " Color Error : \r\n{0}", e.Message ) );
                    return UnityEngine.Color.clear;
                }
            }
            else {
                return UnityEngine.Color.clear;
            }
            return DColor;
        }

        /// <summary>
        /// Color에 대한 Tone 값을 리턴
        /// </summary>
        /// <param name="BaseColor">색상</param>
        /// <param name="Halftone">색상의 차이</param>
        /// <param name="ColorWithTone">HalfTone을 적용 시킨 Color</param>
        public static void GetColorWithTone( string BaseColor, string Halftone, out Color ColorWithTone ) {
            // The result always starts from GetColor, so a colour that cannot be parsed is
            // Color.clear with RGB 0.
            ColorWithTone = Color.clear;
            ColorWithTone = DrawingAccessories.GetColor( BaseColor );
            // A colour that cannot be parsed, or "transparent", forces the halftone to "1%". For
            // anything other than "transparent", that ends as alpha 0.01 on black.
            if( ColorWithTone == Color.clear )
                Halftone = "1%";
            // "transparent" skips the alpha step, so its alpha stays 0.
            if( BaseColor !="transparent") {
                int i;
                // The alpha is taken from the percentage. For example, "50%" gives 0.5. Without a
                // '%', the alpha is 1. Halftone must not be null.
                if( ( i = Halftone.IndexOf( '%' ) ) != -1 ) {
                    float tmpHalftone = 1;
                    Halftone = Halftone.Substring( 0, i );
                    // A bare "%" means 100, so it gives full alpha.
                    if( string.IsNullOrEmpty( Halftone ) ) Halftone = "100";

                    // A number that cannot be parsed makes TryParse return 0, which gives alpha 0.
                    float.TryParse( Halftone, out tmpHalftone );
                    ColorWithTone.a = 1 * tmpHalftone / 100; // 값 1 중 x%하여 알파값 %로 전환
                }
                else {
                    ColorWithTone.a = 1;
                }
            } 
        }

        /// <summary>
        /// 부모 개체의 X, Y 위치를 계산하여 오브젝트의 x, y 위치가 정상적인 웹페이지 또는 모바일 버전처럼 표시.
        /// </summary>
        /// <param name="X">요소의 X 값(문자열)</param>
        /// <param name="Y">요소의 Y 값(문자열)</param>
        /// <param name="BaseX">부모 요소의 X 값</param>
        /// <param name="BaseY">부모 요소의 Y 값</param>
        /// <param name="BaseWidth">부모 요소의 Width 값</param>
        /// <param name="BaseHeight">부모 요소의 Height 값</param>
        /// <param name="ResultX">부모 요소와 처리된 요소의 X값</param>
        /// <param name="ResultY">부모 요소와 처리된 요소의 Y값</param>
        public static void GetXYPositionOnParent( string X, string Y, float BaseX, float BaseY, float BaseWidth, float BaseHeight,
                            out float ResultX, out float ResultY ) {
            ResultX = 0f; ResultY = 0f;

            float tmpX, tmpY;
            // Offsets are measured from the parent's centre, not its corner.
            float baseX = BaseX + BaseWidth / 2, baseY = BaseY + BaseHeight / 2;

            // Percentages and plain numbers are handled the same way. Both are read as a
            // percentage of the parent size. The sign comes from any '-' in the string, and the
            // size of the offset comes from the absolute value.
            int posX = X.IndexOf('%');
            int posY = Y.IndexOf('%');
            // X에 %가 있고,  %가 있을 시 % 부분 제거. 제거된 부분을 Float로 임시 저장.
            if( ( posX != - 1 ) && float.TryParse( X.Substring(0, posX), out tmpX) ) {
                // 값이 0이면 0을 무시
                if( tmpX == 0 ) {
                    // 0 gives the parent's centre exactly. For example, with BaseX 100, BaseWidth
                    // 400 and X "25%", the centre is 300, so the result is 300 + 100 = 400. "-25%"
                    // gives 200.
                    ResultX =baseX;
                }
                else {
                    // 음수값이 있으나 더하기로 됨에 따라 무시함.
                    tmpX = Mathf.Abs( tmpX );
                    // 가로 길이에 값이 계산. %는 0 ~ 100까지 표현됨.
                    ResultX = BaseWidth * tmpX / 100;
                    // 연산 부호(- or + or 없음) => + 임.
                    if( X.IndexOf( '-' ) == -1 ) {
                        ResultX = baseX + ResultX;
                    }
                    else {
                        ResultX = baseX - ResultX;
                    }
                }
            // X에 값이 있을 경우
            } else if(float.TryParse(X, out tmpX)) {
                if( tmpX == 0 ) {
                    ResultX = baseX;
                } else {
                    tmpX = Mathf.Abs( tmpX );
                    ResultX = BaseWidth * tmpX / 100;
                    if( X.IndexOf( '-' ) == -1 ) {
                        ResultX = baseX + ResultX;
                    } else {
                        ResultX = baseX - ResultX;
                    }
                }
            } else {
                // Input that cannot be parsed falls back to the centre.
                ResultX = baseX;
            }

            if( ( posY != -1 ) && float.TryParse( Y.Substring( 0, posY ), out tmpY ) ) {
                if( tmpY == 0 ) {
                    ResultY = baseY;
                } else {
                    tmpY = Mathf.Abs( tmpY );
                    ResultY = BaseHeight * tmpY / 100;
                    if( Y.IndexOf( '-' ) == -1 ) {
                        ResultY = baseY + ResultY;
                    } else {
                        ResultY = baseY - ResultY;
                    }
                }
            } else if( float.TryParse( Y, out tmpY ) ) {
                if( tmpY == 0 ) {
                    ResultY = baseY;
                } else {
                    tmpY = Mathf.Abs( tmpY );
                    ResultY = BaseHeight * tmpY / 100;
                    if( Y.IndexOf( '-' ) == -1 ) {
                        ResultY = baseY + ResultY;
                    } else {
                        ResultY = baseY - ResultY;
                    }
                }
            } else {
                ResultY = baseY;
            }
        }

        /// <summary>
        /// Window 창의 크기에 대한 X, Y 위치를 계산하여 오브젝트의 x, y 위치가 정상적인 웹페이지 또는 모바일 버전처럼 표시.
        /// </summary>
        /// <param name="X">요소의 X 값(문자열)</param>
        /// <param name="Y">요소의 Y 값(문자열)</param>
        /// <param name="BaseWidth">부모 요소의 Width 값</param>
        /// <param name="BaseHeight">부모 요소의 Height 값</param>
        /// <param name="ResultX">처리된 요소의 X값</param>
        /// <param name="ResultY">처리된 요소의 Y값</param>
        public static void GetXYPosition( string X, string Y, float BaseWidth, float BaseHeight, out float ResultX, out float ResultY ) {
            ResultX = 0f; ResultY = 0f;

            float tmpX, tmpY;
            // The window's centre is the origin. baseX × value / 50 is the same as BaseWidth ×
            // value / 100. For example, width 800 with "25%" gives 400 + 200 = 600.
            float baseX = BaseWidth/2, baseY = BaseHeight / 2;

            int posX = X.IndexOf('%');
            int posY = Y.IndexOf('%');
            // X에 %가 있고,  %가 있을 시 % 부분 제거. 제거된 부분을 Float로 임시 저장.
            if( (posX != - 1) && float.TryParse( X.Substring(0, posX), out tmpX) ) {
                // 값이 0이면 0을 무시
                if( tmpX == 0 ) {
                    ResultX = BaseWidth / 2;
                } else {
                    // 음수값이 있으나 더하기로 됨에 따라 무시함.
                    tmpX = Mathf.Abs(tmpX);
                    // 가로 길이에 값이 계산. 값 / 50은 가독성을 좋게 하기 위함. %는 0 ~ 100까지 표현됨.
                    ResultX = baseX * tmpX / 50f;
                    // 연산 부호(- or + or 없음) => + 임.
                    if( X.IndexOf('-') == -1 ) {
                        // As in GetXYPositionOnParent, any '-' in the string moves the point
                        // toward 0, whether or not a '%' is present.
                        ResultX = baseX + ResultX;
                    } else {
                        ResultX = baseX - ResultX;
                    }
                    }

            // X에 값이 있을 경우
            } else if(float.TryParse(X, out tmpX)) {
                if(tmpX == 0) {
                    ResultX = BaseWidth / 2;
                } else {
                    tmpX = Mathf.Abs(tmpX);
                    ResultX = baseX  * tmpX / 50f;
                    if( X.IndexOf('-') == -1 ) {
                        ResultX = baseX + ResultX;
                    } else {
                        ResultX = baseX - ResultX;
                    }
                }

            } else {
                // X에 잘못된 값일 시 기본 값은, X / 2(window 창의 중앙)
                ResultX = baseX;
            }

            if( ( posY != -1 ) && float.TryParse( Y.Substring( 0, posY ), out tmpY ) ) {
                if( tmpY == 0 ) {
                    ResultY = BaseHeight / 2;
                } else {
                    tmpY = Mathf.Abs( tmpY );
                    ResultY = baseY * tmpY / 50f;
                    if( Y.IndexOf( '-' ) == -1 ) {
                        ResultY = baseY + ResultY;
                    } else {
                        ResultY = baseY - ResultY;
                    }
                }

            // Y에 값이 있을 경우
            } else if( float.TryParse( Y, out tmpY ) ) {
                if( tmpY == 0 ) {
                    ResultY = BaseHeight / 2;
                } else {
                    tmpY = Mathf.Abs( tmpY );
                    ResultY = baseY * tmpY / 50f;
                    if( Y.IndexOf( '-' ) == -1 ) {
                        ResultY = baseY + ResultY;
                    } else {
                        ResultY = baseY - ResultY;
                    }
                }
            } else {
                // Y에 잘못된 값일 시 기본 값은, Y / 2(window 창의 중앙)
                ResultY = baseY;
            }
        }
        
        /// <summary>
        /// color 통해 Texture에 대한 Color 값 리턴.
        /// </summary>
        /// <param name="ColorCode">색상 코드</param>
        /// <param name="ResultColor">리턴 색상</param>
        public static void GetColor( string ColorCode, out Color ResultColor ) {
            // Every failure leaves (0, 0, 0, 0): "transparent", a bad length, a missing '#', or
            // bad hex. That is the same value Color.clear has in the other overload.
            ResultColor = new Color32( 0, 0, 0, 0 );
            if( ColorCode == "transparent" ) {
                return;
            } else if( ColorCode.Length == 7 && ColorCode[ 0 ] == '#' ) {
                // 문자열 Color가 7 위치의 값이 #일 때
                // #FF44DD 등의 값을 
                // #FF -> FF를 추출
                // #FF44 -> 44를 추출
                // #FFDD -> DD를 추출하여
                // Byte 값으로 컨버터하여 Color에 저장함.
                string R = ColorCode.Substring( 1, 2 );
                string G = ColorCode.Substring( 3, 2 );
                string B = ColorCode.Substring( 5, 2 );

                try {
                    // A FormatException is logged and leaves ResultColor unchanged. Other
                    // exceptions are not caught here.
                    byte R_value = Convert.ToByte( R, 16 ), G_value = Convert.ToByte( G, 16 ), B_value = Convert.ToByte( B, 16 );
                    ResultColor = new Color32( R_value, G_value, B_value, 255 );
                } catch( System.FormatException e ) {
                    TError.Log( string.Format( " Color Error : \r\n{0}", e.Message ) );
                }
            }
        }

        /// <summary>
        /// 값들과 Refmode를 통해 X, Y 값의 위치를 조절함.
        /// </summary>
        /// <param name="X">X</param>
        /// <param name="Y">Y</param>
        /// <param name="Width">W</param>
        /// <param name="Height">H</param>
        /// <param name="Refmode">Refmode</param>
        /// <param name="ResultX">조정된 X</param>
        /// <param name="ResultY">조정된 Y</param>
        public static void GetRefmode( float X, float Y, float Width, float Height, string Refmode, out float ResultX, out float ResultY ) {
            // Without a mode, the point moves back by half the size in each direction. For
            // example, X 100 and Width 40 give 80. "right" then gives 60 and "left" gives 100.
            ResultX = X;
            ResultY = Y;

            // Initialize
            ResultX = ResultX - (Width / 2);    ResultY = ResultY - (Height / 2);
            // Right mode
            if( Refmode == "right") {
                // Each mode is an exact match, so at most one of these blocks runs. An unknown
                // mode keeps the half-size shift.
                ResultX = ResultX - (Width / 2);
            }
            // Left mode
            if( Refmode == "left") {
                ResultX = ResultX + (Width / 2);
            }
            // Top mode
            if( Refmode == "top") {
                ResultY = ResultY - (Height / 2);
            }
            // Bottom mode
            if( Refmode == "bottom") {
                ResultY = ResultY + (Height / 2);
            }
            // Top Left mode
            if( Refmode == "topleft") {
                ResultY = ResultY - ( Height / 2 );
                ResultX = ResultX + ( Width / 2 );
            }
            // Top Right mode
            if( Refmode == "topright") {
                ResultY = ResultY - (Height / 2);
                ResultX = ResultX - (Width / 2);
            }
            // Bottom Left mode
            if( Refmode == "bottomleft") {
                ResultY = ResultY + (Height / 2);
                ResultX = ResultX + (Width / 2);
            }
            // Bottom Right mode
            if( Refmode == "bottomright") {
                ResultY = ResultY + (Height / 2);
                ResultX = ResultX - (Width / 2);
            }
        }

        /// <summary>
        /// Aspect와 이미지의 원본의 비율을 계산하여 원본 비율대로 이미지 크기 조절
        /// </summary>
        /// <param name="Aspect">비율 설정</param>
        /// <param name="ImageAreaWidth">이미지의 MAX Width</param>
        /// <param name="ImageAreaHeight">이미지의 MAX Height</param>
        /// <param name="ActualTexture">원본 이미지</param>
        /// <param name="ResultWidth">정상적으로 계산된 Width</param>
        /// <param name="ResultHeight">정상적으로 계산된 Height</param>
        public static void GetAspect( string Aspect, float ImageAreaWidth, float ImageAreaHeight, UnityEngine.Texture ActualTexture,
                                    out float ResultWidth, out float ResultHeight ) {
            // The area size is the default, so "free" and any unknown aspect return the area
            // unchanged.
            ResultWidth = ImageAreaWidth;
            ResultHeight = ImageAreaHeight;

            if( Aspect == "free" ) {
                ResultWidth = ImageAreaWidth;
                ResultHeight = ImageAreaHeight;
            }
            // Actual Texture 원본에 대해 안 찌그러지게 Aspect ratio 설정
            if( Aspect == "fit" ) {
                // ActualTexture is read only for "fit" and must not be null there. The two
                // width/height ratios decide which side limits the size.
                float tmpBase = ImageAreaWidth / ImageAreaHeight;
                float tmpTexture = ( float )ActualTexture.width / ( float )ActualTexture.height;

                // A texture that is relatively taller fills the height. For example, a 100×200
                // texture in a 400×300 area gives 150×300.
                if( tmpTexture <= tmpBase ) {
                    // Keep image aspect 화면 비율로 계산
                    ResultHeight = ImageAreaHeight;
                    ResultWidth = ImageAreaHeight * tmpTexture;
                } else {
                    // A texture that is relatively wider fills the width. For example, a 200×100
                    // texture in a 400×300 area gives 400×200.
                    ResultWidth = ImageAreaWidth;
                    ResultHeight = ResultWidth / tmpTexture;
                }
            }
        }

        /// <summary>
        /// 부모 Object에 대한 Image Align 설정
        /// </summary>
        /// <param name="Align">Align 설정값</param>
        /// <param name="PlaneX">Plane의 X값</param>
        /// <param name="PlaneY">Plane의 Y값</param>
        /// <param name="PlaneWidth">Plane의 Width값</param>
        /// <param name="PlaneHeight">Plane의 Height</param>
        /// <param name="ParentWidth">부모 Object의 Width값</param>
        /// <param name="ParentHeight">부모 Object의 Height값</param>
        /// <param name="ParentX">부모 Object의 X값</param>
        /// <param name="ParentY">부모 Object의 Y값</param>
        /// <param name="ResultX">전체 Canvas에 대한 X값</param>
        /// <param name="ResultY">전체 Canvas에 대한 Y값</param>
        public static void GetImageAlignOnParent( string Align, float PlaneX, float PlaneY, float PlaneWidth, float PlaneHeight,
                                                 float ParentWidth, float ParentHeight, float ParentX, float ParentY, 
                                                out float ResultX, out float ResultY ) {
            // Each keyword sets only the axis it names, and any other value keeps the plane's own
            // position. The result is the plane's lower-left corner.
            ResultX = PlaneX;
            ResultY = PlaneY;

            // right align 선택, 위치는 X = 가로 길이- Image 넓이 / 2, Y는 PlaneY = y 위치 
            if( Align == "right" ) {
                // The plane's right edge meets the parent's right edge. For example, ParentX 100,
                // ParentWidth 400 and PlaneWidth 50 give 450.
                ResultX = ParentX + ParentWidth -  PlaneWidth;
            }
            // left align 선택, 위치는 X = 0, Y = PlaneY = y 위치
            if( Align == "left" ) {
                ResultX = ParentX;
            }
            // top align 선택, 위치는 X = PlaneX, Y = 세로 길이(Height) - Image 높이 / 2
            if( Align == "top" ) {
                // Y grows upward, so "top" uses the larger Y value.
                ResultY = ParentY + ParentHeight - PlaneHeight;
            }
            // top right align 선택, 위치는 X = 가로 길이- Image 넓이 / 2 , Y = 세로 길이(Height) - Image 높이 / 2 = y 위치
            if( Align == "topright" ) {
                ResultY = ParentY + ParentHeight - PlaneHeight;
                ResultX = ParentX + ParentWidth - PlaneWidth;
            }
            // top left align 선택, 위치는 X = 0, Y = 세로 길이(Height) - Image 높이 / 2 = y 위치
            if( Align == "topleft" ) {
                ResultY = ParentY + ParentHeight - PlaneHeight;
                ResultX = ParentX;
            }
            // bottom align 선택, 위치는 X = PlaneX, Y = 0
            if( Align == "bottom" ) {
                ResultY = ParentY;
            }
            // bottom right align 선택, 위치는 X = 가로 길이- Image 넓이 / 2, Y = 0
            if( Align == "bottomright" ) {
                ResultY = ParentY;
                ResultX = ParentX + ParentWidth - PlaneWidth;
            }
            // bottom left align 선택, 위치는 X = 0, Y = 0
            if( Align == "bottomleft" ) {
                ResultY = ParentY;
                ResultX = ParentX;
            }
        }

        /// <summary>
        /// Image Align 설정
        /// </summary>
        /// <param name="Align">Align 설정값</param>
        /// <param name="PlaneX">Plane의 X값</param>
        /// <param name="PlaneY">Plane의 Y값</param>
        /// <param name="PlaneWidth">Plane의 Width값</param>
        /// <param name="PlaneHeight">Plane의 Height</param>
        /// <param name="BaseWidth">윈도우 창의  Width값</param>
        /// <param name="BaseHeight">윈도우 창의 Height값</param>
        /// <param name="ResultX">전체 Canvas에 대한 X값</param>
        /// <param name="ResultY">전체 Canvas에 대한 Y값</param>
        public static void GetImageAlign( string Align, float PlaneX, float PlaneY, float PlaneWidth, float PlaneHeight,
                                                    float BaseWidth, float BaseHeight, out float ResultX, out float ResultY ) {
            // This matches GetImageAlignOnParent with the parent at (0, 0) and the window size as
            // the parent size.
            ResultX = PlaneX;
            ResultY = PlaneY;

            // right align 선택, 위치는 X = 가로 길이- Image 넓이 / 2, Y는 PlaneY = y 위치 
            if( Align == "right" ) {
                // The plane's right edge meets the window's right edge. For example, a width of
                // 800 and a plane of 50 give 750.
                ResultX = BaseWidth - PlaneWidth;
            }
            // left align 선택, 위치는 X = 0, Y = PlaneY = y 위치
            if( Align == "left" ) {
                ResultX = 0;
            }
            // top align 선택, 위치는 X = PlaneX, Y = 세로 길이(Height) - Image 높이 / 2
            if( Align == "top" ) {
                ResultY = BaseHeight - PlaneHeight;
            }
            // top right align 선택, 위치는 X = 가로 길이- Image 넓이 / 2 , Y = 세로 길이(Height) - Image 높이 / 2 = y 위치
            if( Align == "topright" ) {
                ResultY = BaseHeight - PlaneHeight;
                ResultX = BaseWidth - PlaneWidth;
            }
            // top left align 선택, 위치는 X = 0, Y = 세로 길이(Height) - Image 높이 / 2 = y 위치
            if( Align == "topleft" ) {
                ResultY = BaseHeight - PlaneHeight;
                ResultX = 0;
            }
            // bottom align 선택, 위치는 X = PlaneX, Y = 0
            if( Align == "bottom" ) {
                ResultY = 0;
            }
            // bottom right align 선택, 위치는 X = 가로 길이- Image 넓이 / 2, Y = 0
            if( Align == "bottomright" ) {
                ResultY = 0;
                ResultX = BaseWidth - PlaneWidth;
            }
            // bottom left align 선택, 위치는 X = 0, Y = 0
            if( Align == "bottomleft" ) {
                ResultY = 0;
                ResultX = 0;
            }
        }

        /// <summary>
        /// Text의 Align을 설정하여 Text에 World X, Y 값의 위치 조정.
        /// </summary>
        /// <param name="Align">Align 설정값</param>
        /// <param name="BaseX">부모 요소의 X 값</param>
        /// <param name="BaseY">부모 요소의 Y 값</param>
        /// <param name="BaseWidth">부모 요소의 Width 값</param>
        /// <param name="BaseHeight">부모 요소의 Height 값</param>
        /// <param name="ResultX">처리된 요소의 X 값</param>
        /// <param name="ResultY">처리된 요소의 Y 값</param>
        /// <param name="textAnchor">처리된 요소의 Align 값</param>
        public static void GetAlign( string Align, float BaseX, float BaseY, float BaseWidth, float BaseHeight, 
                                    out float ResultX, out float ResultY, out TextAnchor textAnchor ) {
            // The anchor is paired with the edge it names, so the text grows inward from that
            // edge. Unknown values keep the centre and MiddleCenter.
            ResultX = 0f; ResultY = 0f;
            textAnchor = TextAnchor.MiddleCenter;

            // Initialize => Center pos
            ResultX = BaseX + (BaseWidth / 2);    ResultY = BaseY + (BaseHeight / 2);
            // Right position
            if( Align == "right" ) {
                // The point is on the right edge, and MiddleRight makes the text end there instead
                // of starting there.
                ResultX = BaseX + BaseWidth;
                textAnchor = TextAnchor.MiddleRight;
            }
            // Left position
            if( Align == "left" ) {
                ResultX = BaseX;
                textAnchor = TextAnchor.MiddleLeft;
            }
            // Top position
            if( Align == "top" ) {
                ResultY = BaseY + BaseHeight;
                textAnchor = TextAnchor.UpperCenter;
            }
            // Top Right position
            if( Align == "topright" ) {
                ResultY = BaseY + BaseHeight;
                ResultX = BaseX + BaseWidth;
                textAnchor = TextAnchor.UpperRight;
            }
            // Top Left position
            if( Align == "topleft" ) {
                ResultY = BaseY + BaseHeight;
                ResultX = BaseX;
                textAnchor = TextAnchor.UpperLeft;
            }
            // bottom position
            if( Align == "bottom" ) {
                ResultY = BaseY;
                textAnchor = TextAnchor.LowerCenter;
            }
            // Bottom Right position
            if( Align == "bottomright" ) {
                ResultY = BaseY;
                ResultX = BaseX + BaseWidth;
                textAnchor = TextAnchor.LowerRight;
            }
            // Bottom Left position
            if( Align == "bottomleft" ) {
                ResultY = BaseY;
                ResultX = BaseX;
                textAnchor = TextAnchor.LowerLeft;
            }
        }
    }
}
