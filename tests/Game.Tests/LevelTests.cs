/*
 * Drives a freshly built level through the Host clock and checks what the player spawn, the camera
 * and the on-screen arrow and jump buttons leave behind. Each test starts from Level.New and
 * Level.Play, advances simulated time with Host.Run, reads positions and components, and finally
 * requires that Host.exceptions stayed empty.
 */
using Carpet;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class LevelTests
{
    [Fact]
    public void J11_StartPointSpawnsPlayerAndCameraFollows()
    {
        Level.New();
        Level.Play();
        // A nonzero blur is set before the run, so the zero asserted afterwards shows that
        // starting play clears it rather than that it was never set.
        Camera.main.GetComponent<BlurBehind>().radius = 2;
        Host.Run(2f);
        var player = Level.Player;
        Assert.NotNull(player);
        Assert.Equal("Player(Clone)", player.name);
        Assert.InRange(player.transform.position.y, 0.9f, 1.1f);
        Assert.Equal(0f, Camera.main.GetComponent<BlurBehind>().radius);
        var cam = Camera.main.GetComponent<ProCamera2D>();
        Assert.Equal(new Vector2(0, 1), cam.CameraTargets[0].TargetOffset);
        Assert.InRange(Camera.main.transform.position.y, 1.8f, 2.2f);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J12_ArrowButtonsWalkAndJumpOnlyWhenGrounded()
    {
        Level.New();
        Level.Play();
        Host.Run(0.5f);
        var right = GameObject.Find("Right").GetComponent<ArrowButton>();
        right.OnPointerEnter(new PointerEventData());
        Host.Run(1f);
        float x = Level.Player.transform.position.x;
        Assert.True(x > 3f, "walked right: " + x);
        right.OnPointerExit(new PointerEventData());
        Host.Run(0.5f);
        // Precision 1 compares to one decimal place, so after the button is released the player
        // must stay within about 0.05 of where it was.
        Assert.Equal(x, Level.Player.transform.position.x, 1);
        GameObject.Find("Jump").GetComponent<JumpButton>().OnPointerDown(new PointerEventData());
        Host.Run(0.2f);
        float y = Level.Player.transform.position.y;
        Assert.True(y > 1.5f, "jumped: " + y);
        // A second press while still in the air must not add another upward kick, so vertical
        // speed stays under 10.
        GameObject.Find("Jump").GetComponent<JumpButton>().OnPointerDown(new PointerEventData());
        Host.Run(0.1f);
        Assert.True(Level.Player.GetComponent<Rigidbody2D>().velocity.y < 10f);
        Assert.Empty(Host.exceptions);
    }
}
