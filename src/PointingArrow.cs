/*
 * Makes this transform bob along m_move in a sine wave, one cycle per duration seconds, while
 * turning level to face away from the camera. Nothing runs until Init stores the camera and the
 * starting scale, distance and local position.
 */
using UnityEngine;

public class PointingArrow : MonoBehaviour {

	bool inverse = false;
	float phase = 0.0f;
	Transform m_transform;
	Transform m_playerCameraTrans;
	Vector3 m_startScale;
	float m_startDistance;
	Vector3 m_startPos;
	public Transform parent;
	
    public float duration = 2.0f;
    public bool scaling = true;

	public Vector3 m_move = Vector3.up * 5;

	void Update()
	{
		if(m_transform)
		{
			phase += Time.deltaTime / duration;

			Vector3 cameraPos = m_playerCameraTrans.position;
			cameraPos.y = m_transform.position.y;
			m_transform.rotation = Quaternion.LookRotation(m_transform.position - cameraPos);
	
			float dis = (cameraPos - m_transform.position).magnitude;
			// This is the ratio to the distance at Init. Twice as far gives 2, which doubles both
			// the scale and the bob height.
			float scale = dis/m_startDistance;
	
			m_transform.localPosition = m_startPos + Mathf.Sin(phase * 2 * Mathf.PI) * m_move * (scaling ? scale : 1.0f);

			if(scaling)
			{
				m_transform.localScale = m_startScale * scale;
			}
		}
	}
	
	public void Init(Transform playerCameraTrans)
	{
		m_transform = transform;
		m_playerCameraTrans = playerCameraTrans;
		m_startScale = m_transform.localScale;
		m_startDistance = (playerCameraTrans.position - m_transform.position).magnitude;
		m_startPos = m_transform.localPosition;
	}
}
