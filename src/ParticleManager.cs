/*
 * Spawns particle effects and pools them under one persistent manager object. One group of methods
 * instantiates a fresh copy of a prefab at a given pose and scale, loading the prefab from
 * Resources on first use and keeping it in a field. The other group works on a name-keyed table
 * that holds one ParticleSystem instance per name, parented under the manager and left inactive.
 * Awake fills that table from a fixed list. The burst, play and stop methods act only on names
 * already in the table, moving, reparenting, scaling or recolouring the single shared instance
 * before emitting, playing or stopping it. Callers reach the manager through Instance, which
 * creates it if none exists yet.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleManager : MonoBehaviour {
	/// <summary>
	/// Set either by Awake or by the Instance getter. A second manager's Awake destroys its own
	/// object instead.
	/// </summary>
	private static ParticleManager sInstance;
	public static ParticleManager Instance
	{
		get
		{
			// AddComponent runs Awake on the new component at once, so by the time the assignment
			// completes, sInstance already points at it and its table is preloaded.
			if (sInstance == null){
				GameObject _go = new GameObject("_ParticleManager");
				sInstance = _go.AddComponent<ParticleManager>();
				DontDestroyOnLoad(_go);
			}
			return sInstance;
		}
		// The setter ignores its value, so the instance can only change through the backing field.
		private set
		{

		}
	}
	/// <summary>
	/// Maps a name under Prefabs/Particles to its one pooled instance. An entry can still hold an
	/// instance Unity has destroyed, which then compares equal to null.
	/// </summary>
	Dictionary<string, ParticleSystem> particleTable;
	/// <summary>
	/// Prefab references for the Play helpers and the two skill-charge methods. A reference
	/// assigned in the Inspector is used directly; an empty one is loaded from Resources on the
	/// first call and kept.
	/// </summary>
	public GameObject hitBlueParticle;
	public GameObject enemyDie;
	public GameObject enemySuddenDeath;
	public GameObject characterSKillCharge;
	public GameObject skillCharge;
	/// <summary>
	/// Each call instantiates a new copy that this class never reuses or destroys. If the load
	/// fails, the call does nothing, and because the field stays null the load is tried again on
	/// the next call.
	/// </summary>
	public void PlayHitBlue(Vector3 pos, Quaternion rot, float scale)
	{
		if (hitBlueParticle == null){
			hitBlueParticle = Resources.Load<GameObject>("Prefabs/Particles/hit_blue");
		}
		if (hitBlueParticle != null){
			GameObject go = Instantiate(hitBlueParticle, pos, rot);
			go.transform.localScale = new Vector3(scale, scale, scale);
		}
	}
	/// <summary>
	/// Same as the uniform overload, but the scale is applied per axis.
	/// </summary>
	public void PlayHitBlue(Vector3 pos, Quaternion rot, Vector3 scale)
	{
		if (hitBlueParticle == null){
			hitBlueParticle = Resources.Load<GameObject>("Prefabs/Particles/hit_blue");
		}
		if (hitBlueParticle != null){
			GameObject go = Instantiate(hitBlueParticle, pos, rot);
			go.transform.localScale = scale;
		}
	}
	public void PlayEnemyDie(Vector3 pos, Quaternion rot, float scale)
	{
		if (enemyDie == null){
			enemyDie = Resources.Load<GameObject>("Prefabs/Particles/EnemyDie");
		}
		if (enemyDie != null){
			GameObject go = Instantiate(enemyDie, pos, rot);
			go.transform.localScale =  new Vector3(scale, scale, scale);
		}
	}
	public void PlayEnemyDie(Vector3 pos, Quaternion rot, Vector3 scale)
	{
		if (enemyDie == null){
			enemyDie = Resources.Load<GameObject>("Prefabs/Particles/EnemyDie");
		}
		if (enemyDie != null){
			GameObject go = Instantiate(enemyDie, pos, rot);
			go.transform.localScale =  scale;
		}
	}
	public void PlayEnemySuddenDeath(Vector3 pos, Quaternion rot, float scale)
	{
		if (enemySuddenDeath == null){
			enemySuddenDeath = Resources.Load<GameObject>("Prefabs/Particles/Skull");
		}
		if (enemySuddenDeath != null){
			GameObject go = Instantiate(enemySuddenDeath, pos, rot);
			go.transform.localScale = new Vector3(scale, scale, scale);
		}
	}
	public void PlayEnemySuddenDeath(Vector3 pos, Quaternion rot, Vector3 scale)
	{
		if (enemySuddenDeath == null){
			enemySuddenDeath = Resources.Load<GameObject>("Prefabs/Particles/Skull");
		}
		if (enemySuddenDeath != null){
			GameObject go = Instantiate(enemySuddenDeath, pos, rot);
			go.transform.localScale =  scale;
		}
	}
	public void CharacterSkillReCharge(Vector3 pos, Quaternion rot, float scale)
	{
		if (characterSKillCharge == null){
			characterSKillCharge = Resources.Load<GameObject>("Prefabs/Particles/SkillReCharge");
		}
		if (characterSKillCharge != null){
			GameObject go = Instantiate(characterSKillCharge, pos, rot);
			go.transform.localScale = new Vector3(scale, scale, scale);
		}
	}
	public void CharacterSkillReCharge(Vector3 pos, Quaternion rot, Vector3 scale)
	{
		if (characterSKillCharge == null){
			characterSKillCharge = Resources.Load<GameObject>("Prefabs/Particles/SkillReCharge");
		}
		if (characterSKillCharge != null){
			GameObject go = Instantiate(characterSKillCharge, pos, rot);
			go.transform.localScale = scale;
		}
	}
	/// <summary>
	/// Only a uniform-scale version exists for this effect.
	/// </summary>
	public void RealSkillCharge(Vector3 pos, Quaternion rot, float scale)
	{
		if (skillCharge == null){
			skillCharge = Resources.Load<GameObject>("Prefabs/Particles/chargeSkill");
		}
		if (skillCharge != null){
			GameObject go = Instantiate(skillCharge, pos, rot);
			go.transform.localScale = new Vector3(scale, scale, scale);
		}
	}
	/// <summary>
	/// Execution continues after Destroy, so a duplicate also builds a table and preloads its
	/// particles before its object is removed at the end of the frame.
	/// </summary>
	void Awake()
	{
		if (sInstance == null){
			sInstance = this;
			DontDestroyOnLoad(this);
		}
		else if (sInstance != this){
			Destroy(gameObject);
		}
		// The table must exist before LoadParticle, because LoadParticle fills it through
		// ReadyParticle.
		particleTable = new Dictionary<string, ParticleSystem>();
		LoadParticle();
	}
	// A pooled particle destroyed with an object it was parented to is made again.
	public ParticleSystem ReadyParticle(string name)
	{
		if (particleTable.ContainsKey(name) && particleTable[name] != null){
			return particleTable[name];
		}
		// If the prefab is missing, or has no ParticleSystem on its root, nothing is recorded and
		// the call returns null. In the second case the instantiated copy stays in the scene,
		// unparented.
		GameObject _object = Resources.Load("Prefabs/Particles/" + name) as GameObject;
		if (_object == null){
			return null;
		}
		GameObject _particle = Instantiate(_object, Vector3.zero, Quaternion.identity);
		ParticleSystem _result = _particle.GetComponent<ParticleSystem>();
		if (_result == null){
			return null;
		}
		// The pooled copy sits at the manager's origin, at unit scale and inactive, until a burst
		// or play call positions and activates it.
		_particle.transform.SetParent(transform);
		_particle.transform.localScale = Vector3.one;
		_particle.transform.localPosition = Vector3.zero;
		_particle.transform.localRotation = Quaternion.identity;
		_particle.SetActive(false);
		// The indexer is used rather than Add, so an entry whose instance was destroyed is
		// replaced instead of causing an exception.
		particleTable[name] = _result;
		return _result;
	}
	/// <summary>
	/// Returns a stored entry as it is, even if its instance was destroyed. It builds a new
	/// instance only for an absent name, so Add never meets a duplicate key.
	/// </summary>
	public ParticleSystem GetParticleSystem(string name)
	{
		if (particleTable.ContainsKey(name)){
			return particleTable[name];
		}
		GameObject _object = Resources.Load("Prefabs/Particles/" + name) as GameObject;
		if (_object == null){
			return null;
		}
		GameObject _particle = Instantiate(_object, Vector3.zero, Quaternion.identity);
		ParticleSystem _result = _particle.GetComponent<ParticleSystem>();
		if (_result == null){
			return null;
		}
		_particle.transform.SetParent(transform);
		_particle.transform.localScale = Vector3.one;
		_particle.transform.localPosition = Vector3.zero;
		_particle.transform.localRotation = Quaternion.identity;
		_particle.SetActive(false);
		particleTable.Add(name, _result);
		return _result;
	}
	
	/// <summary>
	/// Names not yet in the table are ignored. The lookup goes through ReadyParticle, so an entry
	/// whose instance was destroyed is rebuilt before use.
	/// </summary>
	public void ParticleBurst(string name, int num)
	{
		if (particleTable.ContainsKey(name)){
			ParticleSystem _particle = ReadyParticle(name);
			if (_particle != null){
				if (!_particle.gameObject.activeSelf){
					_particle.gameObject.SetActive(true);
				}
				if (_particle.transform.parent != this){
					_particle.transform.SetParent(this.transform);
				}
				// Scale is reset here, but position and rotation keep whatever the previous call
				// on this name left.
				_particle.transform.localScale = Vector3.one;
				if (!_particle.gameObject.activeSelf){
					_particle.gameObject.SetActive(true);
				}
				
				// Emit adds num particles at once at the current pose, without starting the
				// system's own emission.
				_particle.Emit(num);
			}
		}
	}
	public void ParticleBurst(string name, int num, Vector3 pos, Quaternion rot, Vector3 scale)
	{
		if (particleTable.ContainsKey(name)){
			ParticleSystem _particle = ReadyParticle(name);
			if (_particle != null){
				if (!_particle.gameObject.activeSelf){
					_particle.gameObject.SetActive(true);
				}
				if (_particle.transform.parent != this){
					_particle.transform.SetParent(this.transform);
				}
				// Position and rotation are set in world space, so the placement does not depend
				// on the manager's pose. Scale is local, relative to the manager.
				_particle.transform.position = pos;
				_particle.transform.rotation = rot;
				_particle.transform.localScale = scale;
				
				_particle.Emit(num);
			}
		}
	}
	public void ParticleBurst(string name, int num, Vector3 pos, Quaternion rot, float scale = 1f)
	{
		if (particleTable.ContainsKey(name)){
			ParticleSystem _particle = ReadyParticle(name);
			if (_particle != null){
				if (!_particle.gameObject.activeSelf){
					_particle.gameObject.SetActive(true);
				}
				if (_particle.transform.parent != this){
					_particle.transform.SetParent(this.transform);
				}
				_particle.transform.position = pos;
				_particle.transform.rotation = rot;
				_particle.transform.localScale = new Vector3(scale, scale, scale);
				if (!_particle.gameObject.activeSelf){
					_particle.gameObject.SetActive(true);
				}
				_particle.Emit(num);
			}
		}
	}
	/// <summary>
	/// startColor is set on the shared instance, so later bursts of the same name keep this colour
	/// until another call changes it.
	/// </summary>
	public void ParticleBurst(string name, int num, Vector3 pos, Quaternion rot, float scale, Color color)
	{
		if (particleTable.ContainsKey(name)){
			ParticleSystem _particle = ReadyParticle(name);
			if (_particle != null){
				if (!_particle.gameObject.activeSelf){
					_particle.gameObject.SetActive(true);
				}
				if (_particle.transform.parent != this){
					_particle.transform.SetParent(this.transform);
				}
				_particle.transform.position = pos;
				_particle.transform.rotation = rot;
				_particle.transform.localScale = new Vector3(scale, scale, scale);
				if (!_particle.gameObject.activeSelf){
					_particle.gameObject.SetActive(true);
				}
				_particle.startColor = color;
				_particle.Emit(num);
			}
		}
	}
	/// <summary>
	/// SetParent keeps the world pose, which pos and rot then overwrite. The instance stays under
	/// the given parent after the call.
	/// </summary>
	public void ParticleBurst(string name, int num, Vector3 pos, Quaternion rot, float scale, Transform parent)
	{
		if (particleTable.ContainsKey(name)){
			ParticleSystem _particle = ReadyParticle(name);
			if (_particle != null){
				if (!_particle.gameObject.activeSelf){
					_particle.gameObject.SetActive(true);
				}
				_particle.transform.SetParent(parent, true);
				_particle.transform.position = pos;
				_particle.transform.rotation = rot;
				_particle.transform.localScale = new Vector3(scale, scale, scale);
				if (!_particle.gameObject.activeSelf){
					_particle.gameObject.SetActive(true);
				}
				_particle.Emit(num);
			}
		}
	}
	/// <summary>
	/// Places the shared instance at the world origin before Play, whatever its parent is.
	/// </summary>
	public void ParticlePlay(string name)
	{
		if (particleTable.ContainsKey(name)){
			ParticleSystem _particle = ReadyParticle(name);
			if (_particle != null){
				if (!_particle.gameObject.activeSelf){
					_particle.gameObject.SetActive(true);
				}
				_particle.transform.localScale = Vector3.one;
				_particle.transform.rotation = Quaternion.identity;
				_particle.transform.position = Vector3.zero;
				_particle.Play();
			}
		}
	}
	public void ParticlePlay(string name, Vector3 pos, Quaternion rot, Vector3 scale)
	{
		if (particleTable.ContainsKey(name)){
			ParticleSystem _particle = ReadyParticle(name);
			if (_particle != null){
				if (!_particle.gameObject.activeSelf){
					_particle.gameObject.SetActive(true);
				}
				_particle.transform.position = pos;
				_particle.transform.rotation = rot;
				_particle.transform.localScale = scale;
				if (!_particle.gameObject.activeSelf){
					_particle.gameObject.SetActive(true);
				}
				_particle.Play();
			}
		}
	}
	public void ParticlePlay(string name, Vector3 pos, Quaternion rot, float scale = 1f)
	{
		if (particleTable.ContainsKey(name)){
			ParticleSystem _particle = ReadyParticle(name);
			if (_particle != null){
				if (!_particle.gameObject.activeSelf){
					_particle.gameObject.SetActive(true);
				}
				_particle.transform.position = pos;
				_particle.transform.rotation = rot;
				_particle.transform.localScale = new Vector3(scale, scale, scale);
				if (!_particle.gameObject.activeSelf){
					_particle.gameObject.SetActive(true);
				}
				_particle.Play();
			}
		}
	}
	public void ParticlePlay(string name, Vector3 pos, Quaternion rot, Vector3 scale, Transform parent)
	{
		if (particleTable.ContainsKey(name)){
			ParticleSystem _particle = ReadyParticle(name);
			if (_particle != null){
				if (!_particle.gameObject.activeSelf){
					_particle.gameObject.SetActive(true);
				}
				_particle.transform.SetParent(parent, true);
				_particle.transform.position = pos;
				_particle.transform.rotation = rot;
				_particle.transform.localScale = scale;
				_particle.Play();
			}
		}
	}
	/// <summary>
	/// Acts only while the system is playing. It moves the instance back under the manager, keeping
	/// its world position, and calls Stop with its default behaviour, which halts emission and lets
	/// live particles run out.
	/// </summary>
	public void ParticleStop(string name)
	{
		if (particleTable.ContainsKey(name)){
			ParticleSystem _particle = ReadyParticle(name);
			if (_particle != null && _particle.isPlaying){
				if (!_particle.gameObject.activeSelf){
					_particle.gameObject.SetActive(true);
				}
				_particle.transform.SetParent(transform, true);
				_particle.transform.localScale = Vector3.one;
				_particle.Stop();
			}
		}
	}
	public void ParticleStop(string name, Vector3 pos, Quaternion rot, Vector3 scale)
	{
		if (particleTable.ContainsKey(name)){
			ParticleSystem _particle = ReadyParticle(name);
			if (_particle != null && _particle.isPlaying){
				if (!_particle.gameObject.activeSelf){
					_particle.gameObject.SetActive(true);
				}
				_particle.transform.SetParent(transform, true);
				_particle.transform.position = pos;
				_particle.transform.rotation = rot;
				_particle.transform.localScale = scale;
				_particle.Stop();
			}
		}
	}
	/// <summary>
	/// Stops and deactivates every pooled instance but keeps all table entries, so later burst or
	/// play calls reactivate them. Entries whose instances were destroyed are skipped.
	/// </summary>
	public void ParticleAllInActive()
	{
		var _enum = particleTable.GetEnumerator();
		while(_enum.MoveNext()){
			if (_enum.Current.Value == null){
				continue;
			}
			_enum.Current.Value.Stop();
			_enum.Current.Value.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Only names preloaded here, or later passed to ReadyParticle or GetParticleSystem, are
	/// accepted by the burst, play and stop methods.
	/// </summary>
	private void LoadParticle()
	{
		ReadyParticle("explosion");
		ReadyParticle("FireExplosion");
		ReadyParticle("iceExplosion");
		ReadyParticle("blockBreak");
		ReadyParticle("blockHit");
		ReadyParticle("HitBerserker");
		ReadyParticle("BerserkerBlood");
		ReadyParticle("Smoke");
		ReadyParticle("EnemyHeal");
		ReadyParticle("ShockWave");
		ReadyParticle("ShockWave2");
		ReadyParticle("GolemRockDust");
		ReadyParticle("RockHit");
		ReadyParticle("ShockHit");
		ReadyParticle("SlimeMucusHit");
		ReadyParticle("Note");
		ReadyParticle("NoteRain");
	}
}
