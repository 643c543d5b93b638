/*
 * Saves and loads the sent and received friend request lists as one XML file.
 * SerializeFriendRequests wraps both lists in a SerializedFriendRequests container and writes it
 * out. DeSerializeFriendRequests reads that file back and hands the two lists out through its out
 * parameters. Both methods replace m_data, which FriendRequests exposes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

/// <summary>
/// Root element of the XML file; its two public list fields become the serialized content.
/// </summary>
[System.Serializable]
public class SerializedFriendRequests
{
	public List<Friend> sent;
	public List<Friend> received;
}

/// <summary>
/// Writes XML with XmlSerializer to SerializedFriendRequests.xml under
/// Application.persistentDataPath; Friend must be XML-serializable.
/// </summary>
public class BinarySerFriendRequests
{
	private SerializedFriendRequests m_data;
	
	private string m_filePath;
	private string m_fileName;
	private string m_userName;
	
	public SerializedFriendRequests FriendRequests
	{
		get{return m_data;}
	}
	
	public string Username
	{
		set {m_userName = value;}
	}
	
	public BinarySerFriendRequests()
	{
		m_fileName = "SerializedFriendRequests.xml";
		m_filePath = Application.persistentDataPath;
	}
	
	public void SerializeFriendRequests(List<Friend> sentRequests, List<Friend> receivedRequests)
	{
		m_data = new SerializedFriendRequests();
		
		m_data.sent = sentRequests;
		m_data.received = receivedRequests;
		
		XmlSerializer xmlFormat = new XmlSerializer(typeof(SerializedFriendRequests));
		// FileMode.Create truncates any existing file, so each save fully replaces the previous
		// one.
		using (FileStream fStream = new FileStream(Path.Combine(m_filePath, m_fileName), FileMode.Create))
		{
			xmlFormat.Serialize(fStream,m_data);
		}
	}
	
	public void DeSerializeFriendRequests(out List<Friend> _sentRequests, out List<Friend> _receivedRequests)
	{
		m_data = new SerializedFriendRequests();
		XmlSerializer xmlFormat = new XmlSerializer(typeof(SerializedFriendRequests));
		// FileMode.Open throws if no save exists yet, and that exception reaches the caller before
		// either out list is assigned.
		using (FileStream fStream = new FileStream(Path.Combine(m_filePath, m_fileName), FileMode.Open))
		{
			m_data = (SerializedFriendRequests)xmlFormat.Deserialize(fStream);
		}
		_sentRequests = m_data.sent;
		_receivedRequests = m_data.received;
	}
}
