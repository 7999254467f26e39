/*
 * shell32.c - stand-in for the Windows DLL "shell32.dll", written for running
 * the program on Linux under Mono.  Built as libshell32.so, Mono loads it for
 * [DllImport("shell32.dll")].
 *
 * What it does: provides ShellExecute only.  It prints one line
 * "ShellExecute <verb> <file>" to stderr and, if xdg-open is on PATH, opens
 * the file with xdg-open in a detached process (not waited for, no zombie).
 * It always returns 42 (a value above 32 means success in Win32).
 *
 * What it does NOT do: honour the verb, parameters, working directory or
 * show command, or report failures of the program that opens the file.
 */
#define _POSIX_C_SOURCE 200809L
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/types.h>
#include <sys/wait.h>
#include <unistd.h>

static int on_path(const char *prog)
{
    const char *p = getenv("PATH");
    char dir[4096];
    if (!p) return 0;
    while (*p) {
        size_t n = strcspn(p, ":");
        if (n > 0 && n + strlen(prog) + 2 < sizeof dir) {
            memcpy(dir, p, n);
            dir[n] = '/';
            strcpy(dir + n + 1, prog);
            if (access(dir, X_OK) == 0) return 1;
        }
        p += n;
        if (*p == ':') p++;
    }
    return 0;
}

void *ShellExecute(void *hwnd, const char *verb, const char *file,
                   const char *params, const char *dir, int show)
{
    pid_t pid;
    (void)hwnd; (void)params; (void)dir; (void)show;

    fprintf(stderr, "ShellExecute %s %s\n", verb ? verb : "", file ? file : "");
    fflush(stderr);

    if (file && *file && on_path("xdg-open")) {
        pid = fork();
        if (pid == 0) {
            /* first child: start the grandchild and exit at once */
            if (fork() == 0) {
                char *argv[3];
                argv[0] = "xdg-open";
                argv[1] = (char *)file;
                argv[2] = NULL;
                setsid();
                execvp("xdg-open", argv);
                _exit(127);
            }
            _exit(0);
        } else if (pid > 0) {
            waitpid(pid, NULL, 0);   /* reap the first child; grandchild goes to init */
        }
    }
    return (void *)(intptr_t)42;
}
