// Used by MaskImageEffect: what a paint layer's camera renders keeps only what lies inside the
// layer's mask (the mask's alpha).
Shader "Hidden/MaskImageEffect"
{
    Properties
    {
        _MainTex ("Texture", 2D) = "white" {}
        _Mask ("Mask", 2D) = "white" {}
    }
    SubShader
    {
        Cull Off ZWrite Off ZTest Always
        Pass
        {
            CGPROGRAM
            #pragma vertex vert_img
            #pragma fragment frag
            #include "UnityCG.cginc"

            sampler2D _MainTex;
            sampler2D _Mask;

            fixed4 frag (v2f_img i) : SV_Target
            {
                fixed4 col = tex2D(_MainTex, i.uv);
                col.a *= tex2D(_Mask, i.uv).a;
                return col;
            }
            ENDCG
        }
    }
}
