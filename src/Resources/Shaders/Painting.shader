Shader "Hidden/Painting"
{
    Properties
    {
        _MainTex ("Texture", 2D) = "white" {}
        _Dist ("Distortion", 2D) = "gray" {}
    }
    SubShader
    {
        Pass
        {
            ZWrite Off
            CGPROGRAM
            #pragma vertex vert
            #pragma fragment frag
            #include "UnityCG.cginc"

            sampler2D _MainTex, _Dist;
            float4    _Plane, _Position;
            float4x4  unity_Projector;

            void vert(float4 vertex : POSITION, out float4 pos : SV_POSITION, out float4 uv : TEXCOORD0)
            {
                pos = UnityObjectToClipPos(vertex);
                uv  = mul(unity_Projector, vertex);
            }

            fixed4 frag(float4 pos : SV_POSITION, float4 uv : TEXCOORD0) : SV_Target
            {
                return tex2Dproj(_MainTex, uv);
            }
            ENDCG
        }
    }
}
