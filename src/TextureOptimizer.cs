/*
 * Swaps the textures on shared materials between full-size and low-resolution variants, chosen by
 * device performance tier. Awake reads TheDevice.performanceTier and calls optimizeMaterials,
 * which maps the tier to three detail levels. Each level becomes a path postfix, either empty or
 * "-low", which the set*Textures methods append to Resources paths before they assign the loaded
 * textures. Unused assets are released afterwards.
 */
using UnityEngine;

public class TextureOptimizer : MonoBehaviour
{
	private enum CharacterDetail
	{
		High,
		Low
	}

	private enum LevelDetail
	{
		High,
		Low
	}

	private enum ParticleDetail
	{
		High,
		Low
	}

	/// <summary>
	/// All five level atlas materials receive the same atlas texture in setLevelTextures.
	/// </summary>
	[SerializeField]
	private Material levelAtlas;

	[SerializeField]
	private Material levelAtlasAlpha;

	[SerializeField]
	private Material levelAtlasDamage;

	[SerializeField]
	private Material levelAtlasForeground;

	[SerializeField]
	private Material levelAtlasDisabled;

	[SerializeField]
	private Material itemCoin;

	[SerializeField]
	private Material itemDiscoball;

	[SerializeField]
	private Material itemDoubleSize;

	[SerializeField]
	private Material itemDoublePoints;

	[SerializeField]
	private Material character;

	/// <summary>
	/// Particle materials; the multiplier and energy materials share one loaded texture.
	/// </summary>
	[SerializeField]
	private Material particleCoin;

	[SerializeField]
	private Material particleMultiplier;

	[SerializeField]
	private Material particleEnergy;

	[SerializeField]
	private Material particleExplo;

	[SerializeField]
	private Material comingSoonCard;

	/// <summary>
	/// Applies the tier once on load; call optimizeMaterials again to switch tiers later.
	/// </summary>
	public void Awake()
	{
		optimizeMaterials(TheDevice.performanceTier);
	}

	public void optimizeMaterials(int _performanceTier)
	{
		CharacterDetail characterDetail;
		LevelDetail levelDetail;
		ParticleDetail particleDetail;
		// Tier 1 lowers everything; tier 2 keeps character textures high but lowers level and
		// particle textures; any other tier, including 0, keeps everything high.
		switch (_performanceTier)
		{
		default:
			characterDetail = CharacterDetail.High;
			levelDetail = LevelDetail.High;
			particleDetail = ParticleDetail.High;
			break;
		case 1:
			characterDetail = CharacterDetail.Low;
			levelDetail = LevelDetail.Low;
			particleDetail = ParticleDetail.Low;
			break;
		case 2:
			characterDetail = CharacterDetail.High;
			levelDetail = LevelDetail.Low;
			particleDetail = ParticleDetail.Low;
			break;
		}
		setCharacterDetail(characterDetail);
		setLevelDetail(levelDetail);
		setParticleDetail(particleDetail);
		// Releases textures that are no longer referenced after the swap, such as the previous
		// variants.
		Resources.UnloadUnusedAssets();
	}

	private void setCharacterDetail(CharacterDetail _detailLevel)
	{
		// Example: Low gives "-low", so the path becomes "Characters/-Textures/Officeman-low".
		string postfix;
		switch (_detailLevel)
		{
		case CharacterDetail.High:
		default:
			postfix = string.Empty;
			break;
		case CharacterDetail.Low:
			postfix = "-low";
			break;
		}
		setCharacterTextures(postfix);
	}

	private void setLevelDetail(LevelDetail _detailLevel)
	{
		string postfix;
		switch (_detailLevel)
		{
		case LevelDetail.High:
		default:
			postfix = string.Empty;
			break;
		case LevelDetail.Low:
			postfix = "-low";
			break;
		}
		setLevelTextures(postfix);
	}

	private void setParticleDetail(ParticleDetail _detailLevel)
	{
		string postfix;
		switch (_detailLevel)
		{
		case ParticleDetail.High:
		default:
			postfix = string.Empty;
			break;
		case ParticleDetail.Low:
			postfix = "-low";
			break;
		}
		setParticleTextures(postfix);
	}

	private void setCharacterTextures(string _postfix = "")
	{
		// Assigning mainTexture changes the shared Material asset, so every renderer using that
		// material is affected.
		character.mainTexture = (Texture2D)Resources.Load("Characters/-Textures/Officeman" + _postfix);
	}

	private void setLevelTextures(string _postfix = "")
	{
		Texture2D texture2D = (Texture2D)Resources.Load("Atlas/-Textures/Atlas" + _postfix);
		levelAtlas.mainTexture = texture2D;
		levelAtlasAlpha.mainTexture = texture2D;
		levelAtlasDamage.mainTexture = texture2D;
		levelAtlasForeground.mainTexture = texture2D;
		levelAtlasDisabled.mainTexture = texture2D;
		itemCoin.mainTexture = (Texture2D)Resources.Load("-Textures/CoinTexture" + _postfix);
		itemDiscoball.mainTexture = (Texture2D)Resources.Load("-Textures/DiscoBallDiffuse" + _postfix);
		itemDoublePoints.mainTexture = (Texture2D)Resources.Load("-Textures/MultiplierDiffuse" + _postfix);
		// Each item material loads its own path; a path missing from Resources gives a null
		// texture.
		itemDoubleSize.mainTexture = (Texture2D)Resources.Load("-Textures/TenorMushroom" + _postfix);
		comingSoonCard.mainTexture = (Texture2D)Resources.Load("-Textures/coming_soon" + _postfix);
	}

	private void setParticleTextures(string _postfix = "")
	{
		Texture2D texture2D = (Texture2D)Resources.Load("T2D/Energy/EnergyZap" + _postfix);
		particleCoin.mainTexture = (Texture2D)Resources.Load("-Textures/CoinTexture" + _postfix);
		particleMultiplier.mainTexture = texture2D;
		particleEnergy.mainTexture = texture2D;
		// With an empty postfix this loads the full-size texture, for example
		// "T2D/Explo/ExplosionNova".
		particleExplo.mainTexture = (Texture2D)Resources.Load("T2D/Explo/ExplosionNova" + _postfix);
	}
}
